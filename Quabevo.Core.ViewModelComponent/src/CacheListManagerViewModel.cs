/*
 * Shows a list whose item count comes from the shared cache for T once that cache has loaded, and
 * from the database before then. Cache messages for T from the event aggregator turn into change
 * notifications for IsCacheLoaded and InfosCount, so bindings re-read them.
 */
using System;
using Quabevo.Core.Container;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Caliburn.Micro;

namespace Quabevo.Core.ViewModelComponent
{
    public abstract class CacheListManagerViewModel<T> : ListManagerViewModel<T>, IHandle<CacheLoadCompletedEventMessage>, IHandle<CacheCollectionChangedEventMessage>, IHandle where T : NotifyEntity, ICacheEntity
    {
        /// <summary>
        /// Only called by InfosCount, and only while the cache for T is not loaded yet.
        /// </summary>
        protected abstract int GetInfosCountFormDb();

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The two Handle methods below receive cache messages only after this subscription.
            ClassFactory.GetInstance<IEventAggregator>().Subscribe(this);
        }

        public bool IsCacheLoaded
        {
            get { return Cache<T>.IsCacheLoaded; }
        }

        public override int InfosCount
        {
            get
            {
                // The hook runs on every read of the count, before the code picks the cache or the
                // database.
                OnDbCountChanged();
                if (!IsCacheLoaded)
                {
                    return GetInfosCountFormDb();
                }
                return Cache<T>.Count;
            }
        }

        protected virtual void OnDbCountChanged()
        {
        }

        void IHandle<CacheLoadCompletedEventMessage>.Handle(CacheLoadCompletedEventMessage message)
        {
            // Each message carries the entity type it concerns, so messages for other types are
            // ignored.
            if (message.Type == typeof(T))
            {
                NotifyOfPropertyChange(() => IsCacheLoaded);
            }
        }
        void IHandle<CacheCollectionChangedEventMessage>.Handle(CacheCollectionChangedEventMessage message)
        {
            if (message.Type == typeof(T))
            {
                // Bindings then re-read the getter, which picks the cache or the database again.
                NotifyOfPropertyChange(() => InfosCount);
            }
        }
    }
}
