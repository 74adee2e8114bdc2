/*
 * Reports whether any item of a Selector currently shows a TextBox with a given name. For each
 * item it takes the generated container and looks in its visual tree for a child named by the
 * converter parameter. It returns true at the first such TextBox whose Visibility is Visible. A
 * null parameter gives false, and converting back is not implemented.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.Converters
{
    public class FindTextBoxInSelectorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null)
            {
                return false;
            }

            return value.SaftyGetProperty<bool,Selector>(selector =>
                                              {
                                                  foreach (var item in selector.Items)
                                                  {
                                                      var container = selector.ItemContainerGenerator.ContainerFromItem(item);
                                                      // Items without a generated container are skipped,
                                                      // so the answer covers only items that have
                                                      // containers.
                                                      if (container == null)
                                                      {
                                                        continue;  
                                                      }
                                                      var label = container.SaftyGetProperty<TextBox, ContentControl>(
                                                          control => (control.FindVisualChild(parameter.ToString()) as TextBox)); ;
                                                      // Only the TextBox's own Visibility is read, so a
                                                      // visible box inside a collapsed parent still
                                                      // counts.
                                                      if (label != null && label.Visibility == System.Windows.Visibility.Visible)
                                                      {
                                                          return true;
                                                      }
                                                  }
                                                  return false;
                                              });
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
