namespace Quabevo.Core.WPF.Common
{
    using System;
    using System.Windows;

    /// <summary>
    /// Hands the events of TManager to a handler typed to their args; events of other managers
    /// are reported as not handled.
    /// </summary>
    public abstract class WeakEventListenerBase<TManager, TArgs> : IWeakEventListener
        where TManager : WeakEventManager
        where TArgs : EventArgs
    {
        private readonly Action<object, TArgs> _handler;

        protected WeakEventListenerBase(Action<object, TArgs> handler)
        {
            if (handler == null) throw new ArgumentNullException("handler");
            _handler = handler;
        }

        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType != typeof(TManager)) return false;
            _handler(sender, (TArgs)e);
            return true;
        }
    }
}
