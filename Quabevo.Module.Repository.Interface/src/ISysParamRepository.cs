/*
 * Declares a repository contract offering a single QueryOver builder, with an optional filter,
 * over any class type.
 */
using System;
using System.Linq.Expressions;
using Quabevo.Core.NH;
using NHibernate;

namespace Quabevo.Module.Repository.Interface
{
    public interface ISysParamRepository : INhRepository
    {
        IQueryOver<T, T> Query<T>(Expression<Func<T, bool>> predicate = null) where T : class;
    }
}
