// Stands in for Caliburn.Micro 1.x: property change notification, the bindable collection and UI-thread dispatch.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace Caliburn.Micro
{
    /// <summary>Runs work on the application's UI thread.</summary>
    public static class Execute
    {
        static Action<System.Action> _marshaller;

        /// <summary>Hands the work to the given marshaller in place of the application's dispatcher (null: the dispatcher again); where no WPF application runs (Mono), a caller's own thread can stand for the UI thread.</summary>
        public static void SetUIThreadMarshaller(Action<System.Action> marshaller)
        {
            _marshaller = marshaller;
        }

        /// <summary>Runs the action at once when there is no dispatcher or the caller is on it; otherwise waits for the dispatcher to run it.</summary>
        public static void OnUIThread(System.Action action)
        {
            if (_marshaller != null)
            {
                _marshaller(action);
                return;
            }
            var dispatcher = Application.Current == null ? null : Application.Current.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke((System.Delegate)action);
        }
    }

    /// <summary>Base for objects that raise PropertyChanged, always on the UI thread.</summary>
    public class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void NotifyOfPropertyChange(string propertyName)
        {
            Execute.OnUIThread(() =>
            {
                var handler = PropertyChanged;
                if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
            });
        }

        /// <summary>Takes the property name from an expression such as () => Name.</summary>
        public void NotifyOfPropertyChange<TProperty>(Expression<Func<TProperty>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            NotifyOfPropertyChange(((MemberExpression)body).Member.Name);
        }
    }

    /// <summary>An observable collection whose changes happen on the UI thread and whose notifications can be switched off.</summary>
    public class BindableCollection<T> : ObservableCollection<T>
    {
        public BindableCollection()
        {
            IsNotifying = true;
        }

        public BindableCollection(IEnumerable<T> collection) : base(collection)
        {
            IsNotifying = true;
        }

        /// <summary>While false, no CollectionChanged or PropertyChanged is raised.</summary>
        public bool IsNotifying { get; set; }

        /// <summary>Adds all items, then raises one Reset instead of one event per item.</summary>
        public void AddRange(IEnumerable<T> items)
        {
            var toAdd = items.ToList();
            Execute.OnUIThread(() =>
            {
                var wasNotifying = IsNotifying;
                IsNotifying = false;
                foreach (var item in toAdd)
                    InsertItem(Count, item);
                IsNotifying = wasNotifying;
                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            });
        }

        protected override void InsertItem(int index, T item)
        {
            Execute.OnUIThread(() => base.InsertItem(index, item));
        }

        protected override void SetItem(int index, T item)
        {
            Execute.OnUIThread(() => base.SetItem(index, item));
        }

        protected override void RemoveItem(int index)
        {
            Execute.OnUIThread(() => base.RemoveItem(index));
        }

        protected override void ClearItems()
        {
            Execute.OnUIThread(() => base.ClearItems());
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (IsNotifying) base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (IsNotifying) base.OnPropertyChanged(e);
        }
    }
}
