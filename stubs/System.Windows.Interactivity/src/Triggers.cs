// Stand-in for System.Windows.Interactivity triggers (Blend SDK): TriggerAction<T>, EventTrigger, Interaction.GetTriggers; an EventTrigger runs its actions when the named event is raised.
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    public abstract class TriggerAction : Animatable, IAttachedObject
    {
        private readonly Type _associatedType;
        private DependencyObject _associatedObject;

        internal TriggerAction(Type associatedType)
        {
            _associatedType = associatedType;
        }

        protected DependencyObject AssociatedObject
        {
            get { return _associatedObject; }
        }

        DependencyObject IAttachedObject.AssociatedObject
        {
            get { return _associatedObject; }
        }

        protected abstract void Invoke(object parameter);

        internal void CallInvoke(object parameter)
        {
            // Here the action runs every time. The SDK runs it only while the action's IsEnabled
            // property is true.
            Invoke(parameter);
        }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject != null && !_associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException(string.Format("This action can only be attached to {0}.", _associatedType.Name));
            }

            // This stub overwrites any earlier object without a check and has no OnAttached hook.
            // The SDK throws when the action is already attached to a different object.
            _associatedObject = dependencyObject;
        }

        public void Detach()
        {
            _associatedObject = null;
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected TriggerAction()
            : base(typeof(T))
        {
        }

        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }

    /// <summary>A collection whose items are attached to the collection's owner while they are in it.</summary>
    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject
        where T : DependencyObject, IAttachedObject
    {
        private DependencyObject _associatedObject;

        protected AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        public DependencyObject AssociatedObject
        {
            get { return _associatedObject; }
        }

        public void Attach(DependencyObject dependencyObject)
        {
            _associatedObject = dependencyObject;
            foreach (var item in this)
            {
                item.Attach(dependencyObject);
            }
        }

        public void Detach()
        {
            foreach (var item in this)
            {
                item.Detach();
            }

            _associatedObject = null;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                {
                    item.Detach();
                }
            }

            if (e.NewItems != null && _associatedObject != null)
            {
                foreach (T item in e.NewItems)
                {
                    item.Attach(_associatedObject);
                }
            }
        }
    }

    public sealed class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
        protected override Freezable CreateInstanceCore()
        {
            return new TriggerActionCollection();
        }
    }

    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
        protected override Freezable CreateInstanceCore()
        {
            return new TriggerCollection();
        }
    }

    public abstract class TriggerBase : Animatable, IAttachedObject
    {
        private readonly TriggerActionCollection _actions = new TriggerActionCollection();
        private DependencyObject _associatedObject;

        public TriggerActionCollection Actions
        {
            get { return _actions; }
        }

        public DependencyObject AssociatedObject
        {
            get { return _associatedObject; }
        }

        protected void InvokeActions(object parameter)
        {
            // Here the actions run straight away. The SDK first raises PreviewInvoke and skips
            // every action when a handler cancels it.
            foreach (var action in _actions)
            {
                action.CallInvoke(parameter);
            }
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        public void Attach(DependencyObject dependencyObject)
        {
            _associatedObject = dependencyObject;
            _actions.Attach(dependencyObject);
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            _actions.Detach();
            _associatedObject = null;
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>Runs its actions each time the associated object raises the CLR event named EventName.</summary>
    public class EventTrigger : TriggerBase
    {
        private static readonly MethodInfo HandlerMethod =
            typeof(EventTrigger).GetMethod("OnEvent", BindingFlags.Instance | BindingFlags.NonPublic);

        private EventInfo _event;
        private Delegate _handler;

        /// <summary>
        /// This is a plain property with no default, so a trigger without EventName hooks nothing,
        /// and a later change rebinds nothing. In the SDK it is a dependency property that defaults
        /// to Loaded and re-hooks the event on change.
        /// </summary>
        public string EventName { get; set; }

        protected override void OnAttached()
        {
            if (AssociatedObject == null || string.IsNullOrEmpty(EventName))
            {
                return;
            }

            _event = AssociatedObject.GetType().GetEvent(EventName);
            if (_event == null)
            {
                throw new ArgumentException(string.Format("{0} has no event named {1}.", AssociatedObject.GetType().Name, EventName));
            }

            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this, HandlerMethod);
            _event.AddEventHandler(AssociatedObject, _handler);
        }

        protected override void OnDetaching()
        {
            if (_event != null && AssociatedObject != null)
            {
                _event.RemoveEventHandler(AssociatedObject, _handler);
            }

            _event = null;
            _handler = null;
        }

        private void OnEvent(object sender, EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }
    }

    public static class Interaction
    {
        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new FrameworkPropertyMetadata(null));

        /// <summary>The triggers of the element, created on first use; a trigger added to it attaches to the element.</summary>
        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection();
                obj.SetValue(TriggersProperty, triggers);
                triggers.Attach(obj);
            }

            return triggers;
        }
    }
}
