using System;
using System.Collections.Generic;

namespace Quabevo.Module.CustomOutPut.Common
{
    /// <summary>
    /// The designer's editing context: the current context items (CurrentSpread, CurrentSheet …)
    /// and the published designer services, shared by the whole print designer.
    /// </summary>
    public class EditingContext
    {
        private static readonly EditingContext _instance = new EditingContext();

        public static EditingContext Instance
        {
            get { return _instance; }
        }

        private readonly ContextItemManager _items = new ContextItemManager();
        private readonly ServiceManager _services = new ServiceManager();

        public ContextItemManager Items
        {
            get { return _items; }
        }

        public ServiceManager Services
        {
            get { return _services; }
        }
    }

    /// <summary>
    /// The context items by their type; subscribers are told when the item of their type changes.
    /// </summary>
    public class ContextItemManager
    {
        private readonly Dictionary<Type, ContextItem> _items = new Dictionary<Type, ContextItem>();
        private readonly Dictionary<Type, Action<ContextItem>> _subscribers = new Dictionary<Type, Action<ContextItem>>();

        /// <summary>
        /// The item of this type, or null while there is none.
        /// </summary>
        public ContextItem GetValue(Type itemType)
        {
            ContextItem item;
            return _items.TryGetValue(itemType, out item) ? item : null;
        }

        public T GetValue<T>() where T : ContextItem
        {
            return GetValue(typeof(T)) as T;
        }

        /// <summary>
        /// Makes item the current one of its type and tells that type's subscribers.
        /// </summary>
        public void SetValue(ContextItem item)
        {
            var previous = GetValue(item.ItemType);
            _items[item.ItemType] = item;
            item.InvokeOnItemChanged(EditingContext.Instance, previous);
            Action<ContextItem> callbacks;
            if (_subscribers.TryGetValue(item.ItemType, out callbacks))
            {
                callbacks(item);
            }
        }

        public void Subscribe<T>(Action<ContextItem> callback) where T : ContextItem
        {
            Action<ContextItem> callbacks;
            _subscribers.TryGetValue(typeof(T), out callbacks);
            _subscribers[typeof(T)] = callbacks + callback;
        }
    }

    /// <summary>
    /// The designer services by the contract they are published under.
    /// </summary>
    public class ServiceManager
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public void Publish<TService>(TService serviceInstance)
        {
            _services[typeof(TService)] = serviceInstance;
        }

        /// <summary>
        /// The service published under this contract, or null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            object service;
            return _services.TryGetValue(serviceType, out service) ? service : null;
        }
    }
}
