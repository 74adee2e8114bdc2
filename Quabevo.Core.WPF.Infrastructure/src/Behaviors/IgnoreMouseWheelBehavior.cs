/*
 * Attaches ComboBoxEnableDataGridMouseWheelBehavior's static handler to any element. Wheel input
 * is stopped before it reaches the element's children and is re-raised as MouseWheel from the
 * element, so the element and its ancestors receive it.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class IgnoreMouseWheelBehavior : Behavior<UIElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.PreviewMouseWheel += ComboBoxEnableDataGridMouseWheelBehavior.AssociatedObject_PreviewMouseWheel;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // The handler is a static method, so this delegate equals the one added and removes
            // it.
            this.AssociatedObject.PreviewMouseWheel -= ComboBoxEnableDataGridMouseWheelBehavior.AssociatedObject_PreviewMouseWheel;
        }
    }
}
