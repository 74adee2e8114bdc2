// Stands in for Caliburn.Micro 1.x: conductors (one active item or all items active) and the close strategy they ask before closing items.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caliburn.Micro
{
    /// <summary>
    /// Conductors that activate, deactivate and close child screens, asking a close strategy before
    /// any close; the strategy asks each guarded item in turn through callbacks, and the conductors
    /// act on its answer.
    /// </summary>
    public interface ICloseStrategy<T>
    {
        /// <summary>Calls back with whether all items may close, and the items that may.</summary>
        void Execute(IEnumerable<T> toClose, Action<bool, IEnumerable<T>> callback);
    }

    /// <summary>Asks each item that guards its closing in turn, waiting for each answer before asking the next.</summary>
    public class DefaultCloseStrategy<T> : ICloseStrategy<T>
    {
        public void Execute(IEnumerable<T> toClose, Action<bool, IEnumerable<T>> callback)
        {
            var items = toClose.Where(x => x != null).ToList();
            var closable = new List<T>();
            Ask(items, 0, true, closable, callback);
        }

        static void Ask(List<T> items, int index, bool allClosable, List<T> closable, Action<bool, IEnumerable<T>> callback)
        {
            for (; index < items.Count; index++)
            {
                var item = items[index];
                var guard = item as IGuardClose;
                if (guard == null)
                {
                    closable.Add(item);
                    continue;
                }
                var next = index + 1;
                guard.CanClose(canClose =>
                {
                    if (canClose) closable.Add(item);
                    Ask(items, next, allClosable && canClose, closable, callback);
                });
                return;
            }
            callback(allClosable, closable);
        }
    }

    /// <summary>Base of the conductors: owns the close strategy and makes activated items its children.</summary>
    public abstract class ConductorBase<T> : Screen, IConductor where T : class
    {
        ICloseStrategy<T> _closeStrategy;

        public ICloseStrategy<T> CloseStrategy
        {
            get { return _closeStrategy ?? (_closeStrategy = new DefaultCloseStrategy<T>()); }
            set { _closeStrategy = value; }
        }

        public abstract IEnumerable<T> GetChildren();

        public abstract void ActivateItem(T item);

        public abstract void DeactivateItem(T item, bool close);

        void IConductor.ActivateItem(object item)
        {
            ActivateItem((T)item);
        }

        void IConductor.DeactivateItem(object item, bool close)
        {
            DeactivateItem((T)item, close);
        }

        protected virtual void OnActivationProcessed(T item, bool success) { }

        protected virtual T EnsureItem(T newItem)
        {
            var child = newItem as IChild;
            if (child != null && child.Parent != this) child.Parent = this;
            return newItem;
        }
    }

    /// <summary>A conductor with one active item.</summary>
    public abstract class ConductorBaseWithActiveItem<T> : ConductorBase<T> where T : class
    {
        T _activeItem;

        public T ActiveItem
        {
            get { return _activeItem; }
        }

        /// <summary>Deactivates (or closes) the current item, then activates the new one if this conductor is active.</summary>
        protected virtual void ChangeActiveItem(T newItem, bool closePrevious)
        {
            _activeItem.TryDeactivate(closePrevious);
            newItem = EnsureItem(newItem);
            if (IsActive) newItem.TryActivate();
            _activeItem = newItem;
            NotifyOfPropertyChange("ActiveItem");
            OnActivationProcessed(_activeItem, true);
        }
    }

    /// <summary>Holder of the collection conductors, named as the callers name them (Conductor&lt;T&gt;.Collection.OneActive).</summary>
    public static class Conductor<T> where T : class
    {
        public static class Collection
        {
            /// <summary>Keeps many items, of which one is active; closing the active item activates a neighbour.</summary>
            public class OneActive : ConductorBaseWithActiveItem<T>
            {
                /// <summary>
                /// Adding to or removing from Items directly sets no Parent here, unlike
                /// Caliburn.Micro, whose conductors watch the collection, set each added child's
                /// Parent to the conductor and clear it on removal; in this stub only EnsureItem
                /// sets it.
                /// </summary>
                readonly BindableCollection<T> _items = new BindableCollection<T>();

                public BindableCollection<T> Items
                {
                    get { return _items; }
                }

                public override IEnumerable<T> GetChildren()
                {
                    return _items;
                }

                public override void ActivateItem(T item)
                {
                    if (item != null && item.Equals(ActiveItem))
                    {
                        if (IsActive) item.TryActivate();
                        OnActivationProcessed(item, true);
                        return;
                    }
                    ChangeActiveItem(item, false);
                }

                /// <summary>Without close the item only goes inactive; with close it is removed once the close strategy allows it.</summary>
                public override void DeactivateItem(T item, bool close)
                {
                    if (item == null) return;
                    if (!close)
                    {
                        item.TryDeactivate(false);
                        return;
                    }
                    CloseStrategy.Execute(new[] { item }, (canClose, closable) =>
                    {
                        if (canClose) CloseItemCore(item);
                    });
                }

                void CloseItemCore(T item)
                {
                    if (item.Equals(ActiveItem))
                        ChangeActiveItem(NextItem(_items, _items.IndexOf(item)), true);
                    else
                        item.TryDeactivate(true);
                    _items.Remove(item);
                }

                /// <summary>The item before the closed one, or the second item when the first is closed.</summary>
                static T NextItem(IList<T> list, int lastIndex)
                {
                    if (lastIndex == 0) return list.Count > 1 ? list[1] : null;
                    return lastIndex > 0 && lastIndex < list.Count ? list[lastIndex - 1] : null;
                }

                /// <summary>Closes whatever items may close; the answer is true only when all may.</summary>
                public override void CanClose(Action<bool> callback)
                {
                    CloseStrategy.Execute(_items.ToList(), (canClose, closable) =>
                    {
                        if (!canClose)
                        {
                            // An active item that may close stays open and in Items here;
                            // Caliburn.Micro instead activates the nearest item that is not being
                            // closed, then closes and removes the former active item too.
                            foreach (var item in closable.Where(x => !x.Equals(ActiveItem)).ToList())
                            {
                                item.TryDeactivate(true);
                                _items.Remove(item);
                            }
                        }
                        callback(canClose);
                    });
                }

                protected override void OnActivate()
                {
                    ActiveItem.TryActivate();
                }

                protected override void OnDeactivate(bool close)
                {
                    if (!close)
                    {
                        ActiveItem.TryDeactivate(false);
                        return;
                    }
                    foreach (var item in _items.ToList()) item.TryDeactivate(true);
                    _items.Clear();
                }

                /// <summary>Adds a new item to Items; null picks the neighbour of the active item.</summary>
                protected override T EnsureItem(T newItem)
                {
                    if (newItem == null)
                    {
                        newItem = NextItem(_items, ActiveItem != null ? _items.IndexOf(ActiveItem) : 0);
                    }
                    else
                    {
                        var index = _items.IndexOf(newItem);
                        if (index == -1) _items.Add(newItem);
                        else newItem = _items[index];
                    }
                    return base.EnsureItem(newItem);
                }
            }

            /// <summary>Keeps many items, all active while the conductor is active.</summary>
            public class AllActive : ConductorBase<T>
            {
                /// <summary>
                /// As with OneActive, this stub's Items sets no Parent on direct adds and clears
                /// none on removals, which Caliburn.Micro's conductor does by watching the
                /// collection.
                /// </summary>
                readonly BindableCollection<T> _items = new BindableCollection<T>();

                public BindableCollection<T> Items
                {
                    get { return _items; }
                }

                public override IEnumerable<T> GetChildren()
                {
                    return _items;
                }

                public override void ActivateItem(T item)
                {
                    if (item == null) return;
                    item = EnsureItem(item);
                    if (IsActive) item.TryActivate();
                    OnActivationProcessed(item, true);
                }

                public override void DeactivateItem(T item, bool close)
                {
                    if (item == null) return;
                    if (!close)
                    {
                        item.TryDeactivate(false);
                        return;
                    }
                    CloseStrategy.Execute(new[] { item }, (canClose, closable) =>
                    {
                        if (!canClose) return;
                        item.TryDeactivate(true);
                        _items.Remove(item);
                    });
                }

                /// <summary>Closes whatever items may close; the answer is true only when all may.</summary>
                public override void CanClose(Action<bool> callback)
                {
                    CloseStrategy.Execute(_items.ToList(), (canClose, closable) =>
                    {
                        if (!canClose)
                        {
                            foreach (var item in closable.ToList())
                            {
                                item.TryDeactivate(true);
                                _items.Remove(item);
                            }
                        }
                        callback(canClose);
                    });
                }

                protected override void OnActivate()
                {
                    foreach (var item in _items.ToList()) item.TryActivate();
                }

                protected override void OnDeactivate(bool close)
                {
                    foreach (var item in _items.ToList()) item.TryDeactivate(close);
                    if (close) _items.Clear();
                }

                protected override T EnsureItem(T newItem)
                {
                    if (newItem != null)
                    {
                        var index = _items.IndexOf(newItem);
                        if (index == -1) _items.Add(newItem);
                        else newItem = _items[index];
                    }
                    return base.EnsureItem(newItem);
                }
            }
        }
    }
}
