/*
 * Keeps an in-memory, UI-bindable copy of one entity type's rows, fed by that type's service from
 * CacheConfig.ServiceMap. Load replaces the contents with GetAll(false) and marks the cache
 * loaded, and TryGetAll fills an empty cache with GetAll(true). GetAll waits for the loaded flag
 * unless the stored count already matches. Each replacement runs under a monitor on the manager
 * instance. Every collection change and every completed load is published through the
 * Caliburn.Micro event aggregator as a message carrying typeof(T).
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Threading;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Interface;
using Caliburn.Micro;

namespace Quabevo.Data.Service
{
    internal sealed class CacheManager<T> : ICacheManager<T> where T : Quabevo.Data.Entity.Entity, ICacheEntity
    {
        private readonly ICacheService<T> _service;
        private readonly ObservableCollectionEx<T> _cache;

        //volatile没有原子性 ，所以修饰bool类型的变量正好
        private volatile bool _isCacheLoaded;

        public CacheManager()
        {
            _cache = new ObservableCollectionEx<T>();
            // The 'as' cast gives null if the registered service does not implement
            // ICacheService<T>.
            _service = CacheConfig.ServiceMap[typeof(T)] as ICacheService<T>;

            _cache.CollectionChanged += CollectionChanged;
        }

        #region ICacheManager<T> 成员

        public IEnumerable<T> Cache
        {
            get { return _cache; }
        }

        public bool IsCacheLoaded
        {
            get { return _isCacheLoaded; }
        }

        public void Load()
        {
            // The fetch runs outside the lock, so only the swap of contents is serialized.
            var list = _service.GetAll(false);
            UpdateCache(() =>
            {
                // Cleared inside the lock so GetAll callers keep waiting while contents are
                // replaced; CacheLoaded sets the flag again after the lock is released.
                _isCacheLoaded = false;
                _cache.ReAddRange(list);
            });
            CacheLoaded();
        }

        /// <summary>
        /// 获取缓存的所有元素,若缓存没有加载完毕会一直等待缓存加载完毕。
        /// </summary>
        /// <returns>元素集合</returns>
        public IEnumerable<T> GetAll()
        {
            // If the service's row count equals the cached count, the cache is returned without
            // checking the flag. Otherwise the call spins with Sleep4ReleaseCpu until Load or
            // TryGetAll sets the flag.
            if (_service.GetCount() == _cache.Count) return _cache;
            while (!_isCacheLoaded)
            {
                UIThread.Sleep4ReleaseCpu();
            }
            return _cache;
        }

        /// <summary>
        /// 尝试获取缓存的所有数据。
        /// </summary>
        /// <returns></returns>
        public IEnumerable<T> TryGetAll()
        {
            // Any non-empty cache is returned as is, even one that is only partly filled.
            if (_cache.Count != 0) return _cache;
            var list = _service.GetAll(true);
            UpdateCache(() =>
            {
                // Contents are replaced only when the fetch has more rows than the cache now
                // holds, so a Load that already filled it is not overwritten with fewer rows.
                if (list.Count() > _cache.Count)
                {
                    _cache.ReAddRange(list);
                }
            });
            // The cache is marked loaded only when its size equals the service's full count.
            if (_service.GetCount() == _cache.Count)
            {
                CacheLoaded();
            }
            return _cache;
        }

        #endregion

        /// <summary>
        /// 发布缓存加载完毕事件
        /// </summary>
        private void CacheLoaded()
        {
            _isCacheLoaded = true;

            ClassFactory.GetInstance<IEventAggregator>().
                            Publish(new CacheLoadCompletedEventMessage(typeof(T)));
        }

        /// <summary>
        /// 使用互斥锁更新缓存
        /// </summary>
        /// <param name="action">更新缓存方法委托</param>
        private void UpdateCache(Action action)
        {
            bool isLockTaken = false;
            try
            {
                // TryEnter without a timeout returns at once, and the loop retries after
                // Sleep4ReleaseCpu instead of blocking inside Monitor.Enter.
                Monitor.TryEnter(this, ref isLockTaken);
                while (!isLockTaken)
                {
                    UIThread.Sleep4ReleaseCpu();
                    Monitor.TryEnter(this, ref isLockTaken);
                }

                action();
            }
            finally
            {
                // Exit only when the lock was taken, since Monitor.Exit on a lock this thread does
                // not hold throws.
                if (isLockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ClassFactory.GetInstance<IEventAggregator>().
                            Publish(new CacheCollectionChangedEventMessage(typeof (T)));
        }
    }
}
