/*
 * Defines weak-event listener and manager pairs for INotifyPropertyChanged.PropertyChanged and
 * INotifyCollectionChanged.CollectionChanged, built on the shared WeakEventListenerBase and
 * WeakEventManagerBase classes. Each manager subscribes its own DeliverEvent to the source's event
 * in StartListening and removes it in StopListening. Each listener only passes its handler to the
 * base class. The manager class is the listener's first type argument, so a listener can only be
 * paired with the manager for the same event and argument type.
 */
using System;
using Quabevo.Core.Infrastructure.Extensions;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.ViewModelComponent.ViewModels;

namespace Quabevo.Core.WPF.Common.Extensions
{
    public static class NotifyWeakEventListener
    {
        /// <summary>
        /// The handler has the same sender-and-args shape as PropertyChangedEventHandler, which
        /// lets the base class call it with whatever the manager delivers.
        /// </summary>
        public sealed class PropertyChanged : Quabevo.Core.WPF.Common.WeakEventListenerBase<NotifyWeakEventManager.PropertyChanged, PropertyChangedEventArgs>
        {
            public PropertyChanged(Action<object, PropertyChangedEventArgs> handler)
                : base(handler) { }
        }
        public sealed class CollectionChanged : Quabevo.Core.WPF.Common.WeakEventListenerBase<NotifyWeakEventManager.CollectionChanged, NotifyCollectionChangedEventArgs>
        {
            public CollectionChanged(Action<object, NotifyCollectionChangedEventArgs> handler)
                : base(handler) { }
        }
    }
    public static class NotifyWeakEventManager
    {
        public sealed class PropertyChanged : Quabevo.Core.WPF.Common.WeakEventManagerBase<NotifyWeakEventManager.PropertyChanged, INotifyPropertyChanged>
        {
            protected override void StartListening(INotifyPropertyChanged source)
            {
                source.PropertyChanged += new PropertyChangedEventHandler(this.DeliverEvent);
            }
            protected override void StopListening(INotifyPropertyChanged source)
            {
                // A new delegate over the same instance and method compares equal to the one added
                // in StartListening, so this unsubscribes it without the original delegate having
                // been stored.
                source.PropertyChanged -= new PropertyChangedEventHandler(this.DeliverEvent);
            }
        }
        public sealed class CollectionChanged : Quabevo.Core.WPF.Common.WeakEventManagerBase<NotifyWeakEventManager.CollectionChanged, INotifyCollectionChanged>
        {
            protected override void StartListening(INotifyCollectionChanged source)
            {
                source.CollectionChanged += new NotifyCollectionChangedEventHandler(this.DeliverEvent);
            }
            protected override void StopListening(INotifyCollectionChanged source)
            {
                source.CollectionChanged -= new NotifyCollectionChangedEventHandler(this.DeliverEvent);
            }
        }
    }
}
