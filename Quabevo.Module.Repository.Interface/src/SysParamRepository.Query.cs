using System;
using System.Linq.Expressions;
using NHibernate;

namespace Quabevo.Module.Repository.Interface
{
    public partial class SysParamRepository
    {
        /// <summary>
        /// All rows of T in the system-data database, narrowed by the predicate when one is given.
        /// </summary>
        public virtual IQueryOver<T, T> Query<T>(Expression<Func<T, bool>> predicate = null) where T : class
        {
            var query = Session.QueryOver<T>();
            return predicate == null ? query : query.Where(predicate);
        }
    }
}
