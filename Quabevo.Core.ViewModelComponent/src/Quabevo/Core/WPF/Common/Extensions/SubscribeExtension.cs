/*
 * Extension methods that hook an Action onto an object's PropertyChanged or a collection's
 * CollectionChanged. When a ScreenViewModel host is given, the handler is wrapped in a weak
 * listener. That listener is first added to the host's WeakEventListeners so the host keeps it
 * reachable, and then registered with the matching NotifyWeakEventManager. The IList overload
 * passes an ObservableCollection<T> type argument to SaftyInvoke, with a lambda that calls the
 * collection overload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Quabevo.Core.Infrastructure.Extensions;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using Quabevo.Core.ViewModelComponent.ViewModels;

namespace Quabevo.Core.WPF.Common.Extensions
{
    /// <summary>
    /// Add to Propertychanged eventhandler (Action).
    /// </summary>
    public static class SubscribeExtension
    {
        public static void SubscribeNotify(this Object obj, Action<Object, PropertyChangedEventArgs> handler, ScreenViewModel listenerHostViewModel = null)
        {
            var implemented = obj as INotifyPropertyChanged;
            // Objects that do not implement INotifyPropertyChanged, including null, are ignored
            // without error.
            if (implemented == null) return;

            // Without a host screen to own a weak listener, the handler is attached directly and
            // lives as long as obj.
            if (listenerHostViewModel == null)
            {
                // The lambda is never stored, so this subscription cannot be removed later.
                implemented.PropertyChanged += (sender, e) => handler(sender, e);
                return;
            }

            // Add delegate to avoid gc
            var weakListener = new NotifyWeakEventListener.PropertyChanged(handler);
            listenerHostViewModel.WeakEventListeners.Add(weakListener);

            NotifyWeakEventManager.PropertyChanged.AddListener(implemented, weakListener);

        }
        public static void SubscribeCollectionNotify<T>(this ObservableCollection<T> obj, Action<Object, NotifyCollectionChangedEventArgs> handler, ScreenViewModel listenerHostViewModel)
        {
            
            INotifyCollectionChanged implemented = obj;
            // ObservableCollection always implements INotifyCollectionChanged, so this is null
            // only when obj itself is null.
            if (implemented == null) return;

            // Add delegate to avoid gc
            var weakListener = new NotifyWeakEventListener.CollectionChanged(handler);
            // Unlike SubscribeNotify, there is no fallback here: the host is required, and a null
            // host throws at this line.
            listenerHostViewModel.WeakEventListeners.Add(weakListener);

            NotifyWeakEventManager.CollectionChanged.AddListener(implemented, weakListener);

        }
        public static void SubscribeCollectionNotify<T>(this IList<T> obj,
            Action<Object, NotifyCollectionChangedEventArgs> handler,
            ScreenViewModel listenerHostViewModel)
        {
            obj.SaftyInvoke<ObservableCollection<T>>(
                obColl => { obColl.SubscribeCollectionNotify(handler, listenerHostViewModel); });
        }
    }
}
