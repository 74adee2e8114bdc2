/*
 * Declares the persistence operations a repository offers over an NHibernate session: saving,
 * merging, refreshing, evicting, containment checks, running a delegate inside a transaction, and
 * creating HQL or SQL queries.
 */
using System;
using NHibernate;

namespace Quabevo.Core.NH
{
    public interface INhRepository
    {
        void ClearSession();

        void BeginTransaction(Action action);

        object Save(object obj, bool isNeedFlush = true);

        void Refresh(object obj);

        object Merge(object obj);

        bool Contains(object obj);

        void Evict(object obj);

        IQuery CreateQuery(string hql);

        IQuery CreateSQLQuery(string sql);

        ISession Session { get; }
    }
}
