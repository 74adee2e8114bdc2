/*
 * Remembers the last element on which IsGlobalControl changed in the static TaskBarIcon property,
 * giving other code one application-wide reference to it.
 */
using System.Windows;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class IsGlobalControlBehavior
    {
        public static readonly DependencyProperty IsGlobalControlProperty =
            DependencyProperty.RegisterAttached("IsGlobalControl", typeof (bool), typeof (IsGlobalControlBehavior),
                                                new UIPropertyMetadata(false, OnPropertyChangedCallback));

        public static object TaskBarIcon { get; set; }

        public static bool GetIsGlobalControl(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsGlobalControlProperty);
        }

        public static void SetIsGlobalControl(DependencyObject obj, bool value)
        {
            obj.SetValue(IsGlobalControlProperty, value);
        }

        private static void OnPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Any change stores the element, including setting the value back to false, and a
            // later element replaces an earlier one.
            TaskBarIcon = d;
        }
    }
}
