/*
 * Gives a ComboBoxEx a starting selection. Setting DefaultIndex hooks the control's Loaded event,
 * and on each load an item is picked only if nothing is selected yet.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using System;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class SelectorDefaultSelectedBehavior
    {
        public static readonly DependencyProperty DefaultIndexProperty =
            DependencyProperty.RegisterAttached("DefaultIndex", typeof(int), typeof(SelectorDefaultSelectedBehavior),
                                                new UIPropertyMetadata(-1, DefaultIndexPropertyChanged));


        public static int GetDefaultIndex(DependencyObject obj)
        {
            return (int)obj.GetValue(DefaultIndexProperty);
        }

        public static void SetDefaultIndex(DependencyObject obj, int value)
        {
            obj.SetValue(DefaultIndexProperty, value);
        }

        private static void DefaultIndexPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Other element types are ignored.
            var cmb = d as ComboBoxEx;
            if (cmb == null)
            {
                return;
            }
            // The index is captured now and applied on every Loaded. For example, DefaultIndex 2
            // selects the third item on load, while a selection already made, such as by a
            // binding, is left as it is.
            int index = Convert.ToInt32(e.NewValue);
            cmb.Loaded += delegate
                              {
                                  if (cmb.SelectedIndex == -1)
                                  {
                                      cmb.SelectedIndex = index;
                                  }
                              };

        }
    }
}
