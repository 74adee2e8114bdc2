/*
 * Declares a covariant, read-only cache of entities: a loaded flag, a Load step, and reads of all
 * items.
 */
using Quabevo.Data.Entity;
using System.Collections.Generic;
namespace Quabevo.Data.Service
{
    interface ICacheManager<out T> where T : Entity.Entity
    {
        bool IsCacheLoaded { get; }

        void Load();

        IEnumerable<T> GetAll();

        IEnumerable<T> TryGetAll();

        IEnumerable<T> Cache { get; }
    }
}
