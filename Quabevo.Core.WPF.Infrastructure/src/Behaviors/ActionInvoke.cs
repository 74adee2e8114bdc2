/*
 * Wraps a delegate as an Interactivity trigger action: when its trigger fires, Invoke hands the
 * event arguments to the delegate as RoutedEventArgs, or null otherwise.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class ActionInvoke : TriggerAction<FrameworkElement>
    {
        readonly System.Action<RoutedEventArgs> _action;

        public ActionInvoke(System.Action<RoutedEventArgs> action)
        {
            this._action = action;
        }


        protected override void Invoke(object eventArgs)
        {
            _action(eventArgs as RoutedEventArgs);
        }
    }
}
