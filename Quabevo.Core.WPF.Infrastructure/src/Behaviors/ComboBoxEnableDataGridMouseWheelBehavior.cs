/*
 * Lets a ComboBox inside a Microsoft.Windows.Controls DataGrid pass mouse-wheel input to the grid.
 * Setting the attached IsEnableMouseWheel value on the combo finds its DataGrid ancestor and adds
 * or removes the shared static handler on that grid's PreviewMouseWheel. The handler stops the
 * wheel at the grid and raises a fresh MouseWheel from the grid itself, so the grid and its
 * ancestors react and the combo does not. IgnoreMouseWheelBehavior reuses the same handler.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls;
using System.Windows.Input;
using Quabevo.Core.WPF.Common.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class ComboBoxEnableDataGridMouseWheelBehavior
    {
        public static readonly DependencyProperty IsEnableMouseWheelProperty =
          DependencyProperty.RegisterAttached("IsEnableMouseWheel",
                                              typeof(bool),
                                              typeof(ComboBoxEnableDataGridMouseWheelBehavior),
                                              new UIPropertyMetadata(false,
                                                                     (s, e) =>
                                                                     {

                                                                         var combo = s as ComboBox;
                                                                         Microsoft.Windows.Controls.DataGrid grid = combo.FindAncestor<Microsoft.Windows.Controls.DataGrid>();
                                                                         // The grid is looked up only when the value changes,
                                                                         // so if no grid is found here, nothing is attached
                                                                         // and nothing retries until the value changes again.
                                                                         if (grid == null) return;

                                                                         // True attaches the grid handler and false detaches it.
                                                                         if (bool.Parse(e.NewValue.ToString()))
                                                                         {
                                                                             grid.PreviewMouseWheel += AssociatedObject_PreviewMouseWheel;
                                                                         }
                                                                         else
                                                                         {
                                                                             grid.PreviewMouseWheel -= AssociatedObject_PreviewMouseWheel;
                                                                         }
                                                                     }));

        public static bool GetIsEnableMouseWheel(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnableMouseWheelProperty);
        }

        public static void SetIsEnableMouseWheel(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnableMouseWheelProperty, value);
        }


        /// <summary>
        /// Marking the preview handled also marks the paired bubbling MouseWheel handled, because
        /// WPF input uses one event-data object for both. A new MouseWheel is then raised at the
        /// sender with the same device, timestamp and delta. Its Handled flag starts false.
        /// Example: a 120-delta wheel over a combo in the grid stops at the grid, and the grid
        /// raises MouseWheel with delta 120.
        /// </summary>
        public static void AssociatedObject_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
            var args = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = UIElement.MouseWheelEvent
            };

            (sender as UIElement).RaiseEvent(args);

        }
    }
}
