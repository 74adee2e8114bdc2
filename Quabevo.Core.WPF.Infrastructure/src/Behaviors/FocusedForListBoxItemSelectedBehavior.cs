/*
 * Attached bool property that, when its value changes on an element, subscribes a left-button
 * preview handler to that element, so pressing the mouse anywhere inside it selects the
 * ListBoxItem that contains it. The subscription is made on any change, whether to true or to
 * false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Quabevo.Core.WPF.Common.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class FocusedForListBoxItemSelectedBehavior
    {
        public static readonly DependencyProperty IsSnoopFocusProperty =
            DependencyProperty.RegisterAttached("IsSnoopFocus"
            , typeof(bool)
            , typeof(FocusedForListBoxItemSelectedBehavior)
            , new UIPropertyMetadata(false, IsSnoopFocusPropertyChanged));

        public static bool GetIsSnoopFocus(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsSnoopFocusProperty);
        }

        public static void SetIsSnoopFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(IsSnoopFocusProperty, value);
        }

        private static void IsSnoopFocusPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement panel = d as FrameworkElement;

            panel.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(panel_PreviewMouseLeftButtonDown);
        }

        /// <summary>
        /// Preview events tunnel from the root down, so this runs before the clicked child control
        /// handles the press. FindAncestor walks up from the element carrying the property to its
        /// enclosing ListBoxItem.
        /// </summary>
        private static void panel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListBoxItem itm = (sender as DependencyObject).FindAncestor<ListBoxItem>();

            itm.IsSelected = true;
        }

        private static void panel_GotFocus(object sender, RoutedEventArgs e)
        {
            ListBoxItem itm = (sender as DependencyObject).FindAncestor<ListBoxItem>();

            itm.IsSelected = true;
        }
    }
}
