using System.Windows;

namespace Quabevo.View.Behaviours
{
    /// <summary>
    /// Value of <see cref="NoFocusStealBehaviour.NoFocusSteal"/>: setting it on an element keeps that element
    /// from taking the keyboard focus when it is clicked.
    /// </summary>
    public class NoFocusStealSupport
    {
    }

    /// <summary>
    /// Attached behaviour: an element with NoFocusSteal set does not take the keyboard focus on click,
    /// so the focused input (e.g. the login name box) keeps it.
    /// </summary>
    public static class NoFocusStealBehaviour
    {
        public static readonly DependencyProperty NoFocusStealProperty = DependencyProperty.RegisterAttached(
            "NoFocusSteal", typeof(NoFocusStealSupport), typeof(NoFocusStealBehaviour),
            new PropertyMetadata(null, OnNoFocusStealChanged));

        public static NoFocusStealSupport GetNoFocusSteal(DependencyObject element)
        {
            return (NoFocusStealSupport)element.GetValue(NoFocusStealProperty);
        }

        public static void SetNoFocusSteal(DependencyObject element, NoFocusStealSupport value)
        {
            element.SetValue(NoFocusStealProperty, value);
        }

        private static void OnNoFocusStealChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as UIElement;
            if (element == null) return;
            if (e.NewValue != null)
            {
                element.Focusable = false;
            }
            else
            {
                element.ClearValue(UIElement.FocusableProperty);
            }
        }
    }
}
