// Stands in for Caliburn.Micro 1.x: the screen contracts, the screen lifetime (initialize, activate, deactivate, close) and its views.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Caliburn.Micro
{
    public interface IHaveDisplayName
    {
        string DisplayName { get; set; }
    }

    public interface IActivate
    {
        bool IsActive { get; }
        void Activate();
        event EventHandler<ActivationEventArgs> Activated;
    }

    public interface IDeactivate
    {
        void Deactivate(bool close);
        event EventHandler<DeactivationEventArgs> AttemptingDeactivation;
        event EventHandler<DeactivationEventArgs> Deactivated;
    }

    public interface IGuardClose
    {
        /// <summary>Calls back with true when the object may close; the answer may come later.</summary>
        void CanClose(Action<bool> callback);
    }

    public interface IClose
    {
        void TryClose();
    }

    public interface IChild
    {
        object Parent { get; set; }
    }

    public interface IViewAware
    {
        void AttachView(object view, object context = null);
        object GetView(object context = null);
    }

    public interface IScreen : IHaveDisplayName, IActivate, IDeactivate, IGuardClose, IClose, INotifyPropertyChanged
    {
    }

    /// <summary>Something that activates and deactivates child items (the parent a screen closes through).</summary>
    public interface IConductor
    {
        void ActivateItem(object item);
        void DeactivateItem(object item, bool close);
    }

    public class ActivationEventArgs : EventArgs
    {
        public bool WasInitialized { get; set; }
    }

    public class DeactivationEventArgs : EventArgs
    {
        public bool WasClosed { get; set; }
    }

    /// <summary>A view model with a display name, a lifetime and attached views.</summary>
    public class Screen : PropertyChangedBase, IScreen, IChild, IViewAware
    {
        static readonly object DefaultContext = new object();
        static readonly ConditionalWeakTable<object, object> PreviouslyAttached = new ConditionalWeakTable<object, object>();
        readonly Dictionary<object, object> _views = new Dictionary<object, object>();
        string _displayName;
        object _parent;
        bool _isActive;

        public Screen()
        {
            _displayName = GetType().FullName;
        }

        public virtual object Parent
        {
            get { return _parent; }
            set { _parent = value; NotifyOfPropertyChange("Parent"); }
        }

        public virtual string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; NotifyOfPropertyChange("DisplayName"); }
        }

        public bool IsActive
        {
            get { return _isActive; }
            private set { _isActive = value; NotifyOfPropertyChange("IsActive"); }
        }

        public bool IsInitialized { get; private set; }

        public event EventHandler<ActivationEventArgs> Activated;
        public event EventHandler<DeactivationEventArgs> AttemptingDeactivation;
        public event EventHandler<DeactivationEventArgs> Deactivated;

        void IActivate.Activate()
        {
            if (IsActive) return;
            var initializing = !IsInitialized;
            if (initializing)
            {
                IsInitialized = true;
                OnInitialize();
            }
            IsActive = true;
            OnActivate();
            Activated?.Invoke(this, new ActivationEventArgs { WasInitialized = initializing });
        }

        void IDeactivate.Deactivate(bool close)
        {
            // A screen that was never activated has nothing to undo, unless it is being closed.
            if (!IsActive && !(IsInitialized && close)) return;
            AttemptingDeactivation?.Invoke(this, new DeactivationEventArgs { WasClosed = close });
            IsActive = false;
            OnDeactivate(close);
            Deactivated?.Invoke(this, new DeactivationEventArgs { WasClosed = close });
            if (close) _views.Clear();
        }

        /// <summary>Runs once, on the first activation.</summary>
        protected virtual void OnInitialize() { }

        protected virtual void OnActivate() { }

        protected virtual void OnDeactivate(bool close) { }

        public virtual void CanClose(Action<bool> callback)
        {
            callback(true);
        }

        public virtual void TryClose()
        {
            Execute.OnUIThread(() => Close(null));
        }

        public virtual void TryClose(bool? dialogResult)
        {
            Execute.OnUIThread(() => Close(dialogResult));
        }

        /// <summary>
        /// A conducted screen asks its conductor to close it. Otherwise the window showing it is
        /// closed (with the dialog result when one is given), and a screen with no window is
        /// deactivated for good. TryClose runs it on the UI thread, as a screen may be closed from a worker.
        /// </summary>
        void Close(bool? dialogResult)
        {
            var conductor = Parent as IConductor;
            if (conductor != null)
            {
                conductor.DeactivateItem(this, true);
                return;
            }
            var view = GetView();
            var window = view as Window;
            var element = view as FrameworkElement;
            if (window == null && element != null)
            {
                var host = Window.GetWindow(element);
                if (host != null && host.Content == element) window = host;
            }
            if (window == null)
            {
                this.TryDeactivate(true);
                return;
            }
            if (dialogResult == null)
            {
                window.Close();
                return;
            }
            try
            {
                window.DialogResult = dialogResult;
            }
            catch (InvalidOperationException)
            {
                // The window was not shown as a dialog, so it has no dialog result to take.
                window.Close();
            }
        }

        /// <summary>
        /// Remembers the view for the context and calls OnViewAttached, then OnViewLoaded once the view is loaded
        /// (only the first time a view is attached: a view shown again is not loaded again).
        /// </summary>
        public void AttachView(object view, object context = null)
        {
            _views[context ?? DefaultContext] = view;
            OnViewAttached(view, context);
            if (view != null)
            {
                object attached;
                if (PreviouslyAttached.TryGetValue(view, out attached)) return;
                PreviouslyAttached.Add(view, this);
            }
            var element = view as FrameworkElement;
            if (element == null || element.IsLoaded)
            {
                OnViewLoaded(view);
                return;
            }
            RoutedEventHandler loaded = null;
            loaded = (s, e) =>
            {
                element.Loaded -= loaded;
                OnViewLoaded(view);
            };
            element.Loaded += loaded;
        }

        public object GetView(object context = null)
        {
            object view;
            _views.TryGetValue(context ?? DefaultContext, out view);
            return view;
        }

        protected virtual void OnViewAttached(object view, object context) { }

        protected virtual void OnViewLoaded(object view) { }
    }

    public static class ScreenExtensions
    {
        /// <summary>Activates the object when it can be activated.</summary>
        public static void TryActivate(this object potentialActivatable)
        {
            var activatable = potentialActivatable as IActivate;
            if (activatable != null) activatable.Activate();
        }

        /// <summary>Deactivates (and with close, closes) the object when it can be deactivated.</summary>
        public static void TryDeactivate(this object potentialDeactivatable, bool close)
        {
            var deactivatable = potentialDeactivatable as IDeactivate;
            if (deactivatable != null) deactivatable.Deactivate(close);
        }
    }
}
