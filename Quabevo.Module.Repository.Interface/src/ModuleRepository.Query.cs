using System;
using System.Linq.Expressions;
using NHibernate;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Module.Repository.Interface
{
    public abstract partial class ModuleRepository
    {
        /// <summary>
        /// Rows that are not soft-deleted, narrowed by the predicate when one is given; with
        /// isNewSession the query runs on NewSession instead of the shared Session.
        /// </summary>
        public virtual IQueryOver<T, T> Query<T>(Expression<Func<T, bool>> predicate = null, bool isNewSession = false) where T : Entity
        {
            return QueryAll(predicate, isNewSession).Where(x => x.IsDeleted == false);
        }

        /// <summary>
        /// All rows, soft-deleted ones included, narrowed by the predicate when one is given.
        /// </summary>
        public virtual IQueryOver<T, T> QueryAll<T>(Expression<Func<T, bool>> predicate = null, bool isNewSession = false) where T : Entity
        {
            var query = (isNewSession ? NewSession : Session).QueryOver<T>();
            return predicate == null ? query : query.Where(predicate);
        }
    }
}
