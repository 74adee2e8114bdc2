/*
 * Declares the entity data-access contract that ModuleRepository implements: query builders take
 * an optional filter expression and a flag that, in ModuleRepository, switches from the shared
 * Session to NewSession, alongside id lookups, a row count and a bill-number lookup.
 */
using System;
using Quabevo.Core.NH;
using NHibernate;
using Quabevo.Domain.Infrastructure;
using System.Linq.Expressions;
using System.Linq;

namespace Quabevo.Module.Repository.Interface
{
    public interface IModuleRepository : INhRepository
    {
        IQueryOver<T, T> Query<T>(Expression<Func<T, bool>> predicate = null, bool isNewSession=false) where T : Entity;
        IQueryOver<T, T> QueryAll<T>(Expression<Func<T, bool>> predicate = null, bool isNewSession = false) where T : Entity;
        IQueryable<T> FetchQuery<T>(Expression<Func<T, bool>> predicate = null, bool isNewSession = false) where T : Entity;
        ICriteria Query(Type type);

        long GetMaxCount<T>() where T : Entity;

        /// <summary>
        /// The argument may be an Entity or any value whose text parses as a long id; GetMirror
        /// loads through NewSession instead.
        /// </summary>
        T Get<T>(object obj) where T : Entity;

        T GetMirror<T>(object obj) where T : Entity;
        string GetlatestBillNoPrefix();
    }
}
