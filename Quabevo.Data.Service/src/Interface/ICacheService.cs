/*
 * Read-only cache contract, covariant in T, so an ICacheService of a derived entity type can be
 * used as an ICacheService of its base type.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;
namespace Quabevo.Data.Service.Interface
{
    public interface ICacheService<out T> where T : class,ICacheEntity
    {
        IEnumerable<T> GetAll(bool isJustPart = false);
        int GetCount();
    }
}
