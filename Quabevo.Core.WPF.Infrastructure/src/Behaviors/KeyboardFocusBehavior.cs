/*
 * Attached bool property that gives an element keyboard focus when the value changes to true: at
 * once if the element is loaded, otherwise when its Loaded event fires. Changing it to false does
 * nothing, and since the callback runs only on a change, setting true again while already true
 * does not refocus.
 */
using System.Windows;
using System.Windows.Input;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public static class KeyboardFocusBehavior
    {
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(KeyboardFocusBehavior), new UIPropertyMetadata(false, OnIsFocusedChanged));

        public static bool GetIsFocused(UIElement obj)
        {
            return (bool)obj.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(UIElement obj, bool value)
        {
            obj.SetValue(IsFocusedProperty, value);
        }

        private static void OnIsFocusedChanged(DependencyObject o,
        DependencyPropertyChangedEventArgs args)
        {
            var value = (bool)args.NewValue;
            if (value)
            {
                // This is a direct cast, so the callback throws for a UIElement that is not a
                // FrameworkElement.
                var element = (FrameworkElement)o;
                if (element.IsLoaded)
                    Keyboard.Focus(element);
                else
                    element.Loaded += (sender, e) => Keyboard.Focus(element);
            }
        }
    }
}
