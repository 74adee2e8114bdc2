/*
 * Marks a wheel event handled and raises a copy as a bubbling MouseWheel event on the sender, so
 * ancestors receive it rather than descendants.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Quabevo.Core.WPF.Infrastructure.Controls.ContrastGridControl.Helper
{
    public static class MouseWheelHelper
    {
        public static void RaisetMouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
            MouseWheelEventArgs eNew = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            eNew.RoutedEvent = UIElement.MouseWheelEvent;
            (sender as UIElement).RaiseEvent(eNew);
        }
    }
}
