/*
 * Serves as a base repository that lazily resolves the NHibernate configuration and session
 * factory from the IoC root. It keeps one session, opened on first use, for all of its operations.
 * Every data method forwards to that shared Session, so saves, evictions and clears made by one
 * call are seen by the next. NewSession instead opens a separate session on each access and keeps
 * no reference to it.
 */
using System;
using System.Linq;
using System.Runtime.Remoting;
using Quabevo.Core.Container;
using NHibernate;
using NHibernate.Cfg;

namespace Quabevo.Core.NH
{
    public abstract class NhRepository : INhRepository
    {

        #region INhRepository Members

        protected Configuration _configuration;
        protected ISessionFactory _factory;

        protected ISession _session;

        protected IStatelessSession _statelessSession;

        protected virtual Configuration Configuration
        {
            // Resolved on the first access and cached, so later reads return the same instance.
            get { return (_configuration ?? (_configuration = IocApp.GetRoot<Configuration>(null))); }
        }


        public virtual ISessionFactory SessionFactory
        {
            get { return (_factory ?? (_factory = IocApp.GetRoot<ISessionFactory>(null)));  }
        }

        public virtual ISession Session
        {
            get { return (_session ?? (_session = SessionFactory.OpenSession())); }
        }

        public virtual ISession NewSession
        {
            // The new session is not stored, so the caller is responsible for closing it.
            get { return (SessionFactory.OpenSession()); }
        }

        public virtual IStatelessSession StatelessSession
        {
            get { return (_statelessSession ?? (_statelessSession = SessionFactory.OpenStatelessSession())); }
        }

        #endregion

        public virtual void ClearSession()
        {
            Session.Clear();
        }

        public virtual object Save(object obj, bool isNeedFlush = true)
        {
            Session.SaveOrUpdate(obj);
            // Passing false leaves the insert or update pending until a later flush or commit on
            // the same session.
            if (isNeedFlush) Session.Flush();
            return obj;
        }

        public virtual void BeginTransaction(Action action)
        {
            // The transaction is disposed on exit in every case. Only a HibernateException leads
            // to an explicit Rollback before it is rethrown; other exceptions propagate without
            // that call.
            using (ITransaction t = Session.BeginTransaction())
            {
                try
                {
                    action();
                    t.Commit();
                }
                catch (HibernateException)
                { 
                    t.Rollback();
                    throw;
                }
            }
        }

        public virtual void Refresh(object obj)
        {
            Session.Refresh(obj);
        }

        public virtual object Merge(object obj)
        {
            return Session.Merge(obj);
        }

        public bool Contains(object obj)
        {
            return Session.Contains(obj);
        }

        public virtual void Evict(object obj)
        {
            Session.Evict(obj);
            
        }

        public virtual IQuery CreateQuery(string hql)
        {
            return Session.CreateQuery(hql);
        }

        public virtual IQuery CreateSQLQuery(string sql)
        {
            return Session.CreateSQLQuery(sql);
        }
    }

}
