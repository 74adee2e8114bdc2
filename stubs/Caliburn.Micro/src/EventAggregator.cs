// Stands in for Caliburn.Micro 1.x: the event aggregator, which hands each published message to the subscribers that handle its type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Caliburn.Micro
{
    /// <summary>Marks a subscriber.</summary>
    public interface IHandle
    {
    }

    /// <summary>A subscriber for messages of type TMessage (and types derived from it).</summary>
    public interface IHandle<TMessage> : IHandle
    {
        void Handle(TMessage message);
    }

    public interface IEventAggregator
    {
        void Subscribe(object subscriber);
        void Publish(object message);
    }

    /// <summary>
    /// Holds subscribers by weak reference, so a subscription does not keep a view model alive;
    /// messages are handed out on the UI thread.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        readonly List<Subscription> _subscriptions = new List<Subscription>();

        public virtual void Subscribe(object subscriber)
        {
            lock (_subscriptions)
            {
                if (_subscriptions.Any(x => x.Target == subscriber)) return;
                _subscriptions.Add(new Subscription(subscriber));
            }
        }

        public virtual void Publish(object message)
        {
            Subscription[] subscriptions;
            lock (_subscriptions) subscriptions = _subscriptions.ToArray();
            Execute.OnUIThread(() =>
            {
                var messageType = message.GetType();
                var dead = subscriptions.Where(x => !x.Handle(messageType, message)).ToList();
                if (dead.Count == 0) return;
                lock (_subscriptions) dead.ForEach(x => _subscriptions.Remove(x));
            });
        }

        sealed class Subscription
        {
            readonly WeakReference _reference;
            readonly Dictionary<Type, MethodInfo> _handlers = new Dictionary<Type, MethodInfo>();

            public Subscription(object subscriber)
            {
                _reference = new WeakReference(subscriber);
                foreach (var type in subscriber.GetType().GetInterfaces()
                             .Where(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IHandle<>)))
                    _handlers[type.GetGenericArguments()[0]] = type.GetMethod("Handle");
            }

            public object Target
            {
                get { return _reference.Target; }
            }

            /// <summary>Returns false once the subscriber has been collected.</summary>
            public bool Handle(Type messageType, object message)
            {
                var target = _reference.Target;
                if (target == null) return false;
                foreach (var handler in _handlers.Where(x => x.Key.IsAssignableFrom(messageType)))
                {
                    try
                    {
                        handler.Value.Invoke(target, new[] { message });
                    }
                    catch (TargetInvocationException ex)
                    {
                        ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    }
                }
                return true;
            }
        }
    }
}
