// Run-time stand-ins for WPF's collection views (Mono has no PresentationFramework): the default view of a source, which
// list view models build with CollectionViewSource.GetDefaultView and read (filter, sort, current item). Nothing is grouped.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace System.Windows.Data
{
    public class CollectionViewSource
    {
        private static readonly ConditionalWeakTable<object, ICollectionView> Views = new ConditionalWeakTable<object, ICollectionView>();

        /// <summary>
        /// One view per source, as WPF keeps it: a ListCollectionView over a list; null for null.
        /// </summary>
        public static ICollectionView GetDefaultView(object source)
        {
            if (source == null) return null;
            // Every IList becomes a ListCollectionView here, IBindingList sources such as a
            // DataView included, where WPF gives those a BindingListCollectionView.
            return Views.GetValue(source, s => s is IList ? new ListCollectionView((IList)s) : new CollectionView((IEnumerable)s));
        }
    }

    /// <summary>
    /// The source's items that pass the filter, in the order of the sort descriptions (property paths), with a current
    /// item; rebuilt on Refresh, on a new filter or sort, and when the source raises a change.
    /// </summary>
    public class CollectionView : ICollectionView
    {
        private readonly IEnumerable _source;
        private Predicate<object> _filter;
        private List<object> _items = new List<object>();
        private int _currentPosition = -1;

        public CollectionView(IEnumerable collection)
        {
            _source = collection;
            SortDescriptions = new SortDescriptionCollection();
            ((INotifyCollectionChanged)SortDescriptions).CollectionChanged += (s, e) => Refresh();
            var changing = collection as INotifyCollectionChanged;
            // Any change to the source rebuilds the whole view and raises a single Reset, where
            // WPF's list views apply each added or removed item and raise that change.
            if (changing != null) changing.CollectionChanged += (s, e) => Refresh();
            _items = Items();
            if (_items.Count > 0) _currentPosition = 0;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event CurrentChangingEventHandler CurrentChanging;
        public event EventHandler CurrentChanged;

        public CultureInfo Culture { get; set; }
        public IEnumerable SourceCollection { get { return _source; } }
        public bool CanFilter { get { return true; } }
        /// <summary>
        /// This is true for every source here, so plain enumerables sort too; WPF's base
        /// CollectionView reports false and has no sort descriptions, and only ListCollectionView
        /// sorts.
        /// </summary>
        public bool CanSort { get { return true; } }
        /// <summary>
        /// This is false for lists too, and GroupDescriptions and Groups are null for every view,
        /// where WPF's ListCollectionView groups and gives collections.
        /// </summary>
        public bool CanGroup { get { return false; } }
        public SortDescriptionCollection SortDescriptions { get; private set; }
        public ObservableCollection<GroupDescription> GroupDescriptions { get { return null; } }
        public ReadOnlyObservableCollection<object> Groups { get { return null; } }
        public virtual int Count { get { return _items.Count; } }
        public bool IsEmpty { get { return _items.Count == 0; } }
        public object CurrentItem { get { return _currentPosition >= 0 && _currentPosition < _items.Count ? _items[_currentPosition] : null; } }
        public int CurrentPosition { get { return _currentPosition; } }
        public bool IsCurrentAfterLast { get { return _currentPosition >= _items.Count; } }
        public bool IsCurrentBeforeFirst { get { return _currentPosition < 0; } }

        public Predicate<object> Filter
        {
            get { return _filter; }
            set { _filter = value; Refresh(); }
        }

        public bool Contains(object item)
        {
            return _items.Contains(item);
        }

        /// <summary>
        /// Rebuilds the items; the current item stays current where it is still shown, else the first item is.
        /// </summary>
        public void Refresh()
        {
            var current = CurrentItem;
            var before = IsCurrentBeforeFirst;
            _items = Items();
            _currentPosition = before || _items.Count == 0 ? -1 : Math.Max(_items.IndexOf(current), 0);
            if (CollectionChanged != null) CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public IDisposable DeferRefresh()
        {
            // Filter or sort changes made before disposal still refresh at once here, and disposal
            // refreshes once more; WPF holds them until the returned object is disposed.
            return new Deferred(this);
        }

        public bool MoveCurrentTo(object item)
        {
            return MoveCurrentToPosition(item == null ? -1 : _items.IndexOf(item));
        }

        public bool MoveCurrentToFirst()
        {
            return MoveCurrentToPosition(0);
        }

        public bool MoveCurrentToLast()
        {
            return MoveCurrentToPosition(_items.Count - 1);
        }

        public bool MoveCurrentToNext()
        {
            return MoveCurrentToPosition(Math.Min(_currentPosition + 1, _items.Count));
        }

        public bool MoveCurrentToPrevious()
        {
            return MoveCurrentToPosition(Math.Max(_currentPosition - 1, -1));
        }

        public bool MoveCurrentToPosition(int position)
        {
            if (position < -1 || position > _items.Count) throw new ArgumentOutOfRangeException("position");
            // The event arguments are not cancelable, so no handler can stop the move; WPF's can
            // be cancelled. Both events fire even when the position does not change. Culture is
            // never read when sorting.
            if (CurrentChanging != null) CurrentChanging(this, new CurrentChangingEventArgs(false));
            _currentPosition = position;
            if (CurrentChanged != null) CurrentChanged(this, EventArgs.Empty);
            return CurrentItem != null;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        private List<object> Items()
        {
            var items = _source.Cast<object>().Where(x => _filter == null || _filter(x));
            return SortDescriptions.Count == 0 ? items.ToList() : items.OrderBy(x => x, Comparer<object>.Create(Compare)).ToList();
        }

        private int Compare(object x, object y)
        {
            foreach (var sort in SortDescriptions)
            {
                var result = Comparer.Default.Compare(Value(x, sort.PropertyName), Value(y, sort.PropertyName));
                if (result != 0) return sort.Direction == ListSortDirection.Ascending ? result : -result;
            }
            return 0;
        }

        private static object Value(object item, string path)
        {
            foreach (var name in (path ?? string.Empty).Split('.'))
            {
                var property = item == null ? null : item.GetType().GetProperty(name);
                item = property == null ? null : property.GetValue(item, null);
            }
            return item;
        }

        private sealed class Deferred : IDisposable
        {
            private readonly CollectionView _view;

            public Deferred(CollectionView view)
            {
                _view = view;
            }

            public void Dispose()
            {
                _view.Refresh();
            }
        }
    }

    /// <summary>
    /// The view WPF gives a list.
    /// </summary>
    public class ListCollectionView : CollectionView
    {
        public ListCollectionView(IList list)
            : base(list)
        {
        }
    }
}
