/*
 * A generic base that gives each derived weak event manager a static AddListener and
 * RemoveListener pair, backed by one manager instance that is created on first use. Callers only
 * use the static methods. WPF then calls StartListening and StopListening with the event source,
 * and the base casts that source to TEventSource before it calls the derived class's typed
 * overloads.
 */
namespace Quabevo.Core.WPF.Common
{
    using System.Windows;

    /// <summary>
    /// A weak event manager for one event of TEventSource: one instance per manager type, kept by
    /// WPF's WeakEventManager table; the derived class only subscribes and unsubscribes.
    /// </summary>
    public abstract class WeakEventManagerBase<TManager, TEventSource> : WeakEventManager
        where TManager : WeakEventManagerBase<TManager, TEventSource>, new()
        where TEventSource : class
    {
        public static void AddListener(TEventSource source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(TEventSource source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        private static TManager CurrentManager
        {
            get
            {
                // GetCurrentManager returns null the first time for a manager type. The new
                // instance is then registered, so later calls reuse it.
                var manager = (TManager)GetCurrentManager(typeof(TManager));
                if (manager == null)
                {
                    manager = new TManager();
                    SetCurrentManager(typeof(TManager), manager);
                }
                return manager;
            }
        }

        /// <summary>
        /// Sealed, so derived managers implement only the typed overloads. The cast expects the
        /// source object that was passed to AddListener.
        /// </summary>
        protected sealed override void StartListening(object source)
        {
            StartListening((TEventSource)source);
        }

        protected sealed override void StopListening(object source)
        {
            StopListening((TEventSource)source);
        }

        protected abstract void StartListening(TEventSource source);

        protected abstract void StopListening(TEventSource source);
    }
}
