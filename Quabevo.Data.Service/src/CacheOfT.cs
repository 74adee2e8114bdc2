/*
 * Static per-type access to the CacheManager registered for T in CacheConfig.MangerMap. Reads
 * return the manager's collection cast to ObservableCollectionEx<T>. Add, Update, Remove and
 * AddRange change that same collection directly, so each change raises the manager's
 * collection-changed message. Update and Remove match elements by Id, while Add relies on
 * Contains.
 */
using System.Linq;
using System.Collections.ObjectModel;

namespace Quabevo.Data.Service
{
    public static class Cache<T> where T : Quabevo.Data.Entity.Entity, Quabevo.Data.Entity.ICacheEntity
    {
        #region Methods

        private static ObservableCollectionEx<T> CacheObj
        {
            get
            {
                // The 'as' cast gives null if the manager's Cache is not an
                // ObservableCollectionEx<T>; CacheManager supplies one.
                return CacheConfig.MangerMap[typeof(T)].Cache as ObservableCollectionEx<T>;
            }
        }

        /// <summary>
        /// 获取缓存是否已加载的值。
        /// </summary>
        public static bool IsCacheLoaded
        {
            get
            {
                return CacheConfig.MangerMap[typeof(T)].IsCacheLoaded;
            }
        }

        public static int Count
        {
            get
            {
                return CacheObj.Count;
            }
        }

        /// <summary>
        /// 加载缓存。
        /// </summary>
        public static void Load()
        {
            CacheConfig.MangerMap[typeof(T)].Load();
        }

        /// <summary>
        /// 获取所有的缓存数据。
        /// </summary>
        /// <returns></returns>
        public static ObservableCollectionEx<T> GetAll()
        {
            return CacheConfig.MangerMap[typeof(T)].GetAll() as ObservableCollectionEx<T>;
        }

        public static ObservableCollectionEx<T> TryGetAll()
        {
            return CacheConfig.MangerMap[typeof(T)].TryGetAll() as ObservableCollectionEx<T>;
        }

        public static void Add(T element)
        {
            if (!CacheObj.Contains(element))
            {
                CacheObj.Add(element);
            }
        }

        public static void Update(T element)
        {
            var firstOrDefault = CacheObj.FirstOrDefault(r => r.Id == element.Id);
            // An element whose Id is not cached is ignored rather than added.
            if (firstOrDefault == null) return;

            var index = CacheObj.IndexOf(firstOrDefault);
            // Assigning by index keeps the element's position and raises a Replace notification.
            CacheObj[index] = element;
        }

        public static void Remove(T element)
        {
            // When no Id matches, FirstOrDefault gives null and Remove finds nothing, so the
            // collection is unchanged.
            CacheObj.Remove(CacheObj.FirstOrDefault(r => r.Id == element.Id));
        }

        public static void AddRange(System.Collections.Generic.IEnumerable<T> collection)
        {
            CacheObj.AddRange(collection);
        }

        #endregion
    }
}
