/*
 * Swallows mouse-wheel input at the associated element. Marking PreviewMouseWheel handled stops
 * the tunnel at the element and marks the paired bubbling MouseWheel handled. Neither descendants
 * nor ancestors then get ordinary wheel handlers, unlike IgnoreMouseWheelBehavior, which re-raises
 * the event.
 */
using System.Windows.Input;
using System.Windows;
using System.Windows.Interactivity;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class DisableMouseWheelBehavior : Behavior<UIElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.PreviewMouseWheel += this.AssociatedObject_PreviewMouseWheel;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // AssociatedObject is still set during OnDetaching, so this removes the handler from
            // the same element it was added to.
            this.AssociatedObject.PreviewMouseWheel -= this.AssociatedObject_PreviewMouseWheel;
        }

        private void AssociatedObject_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
        }
    }
}
