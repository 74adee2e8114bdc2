/*
 * Implements entity queries and lookups over NHibernate sessions, hiding soft-deleted rows in
 * FetchQuery and Query(Type) by requiring IsDeleted to be false. Get and GetMirror take an id from
 * an Entity or a parsable value and load through Session or NewSession. Save stamps audit times,
 * merges detached entities that already have an id, then hands the result to the base save.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using NHibernate.Criterion;

using Quabevo.Core.NH;
using NHibernate;
using NHibernate.Linq;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Module.Repository.Interface
{
    public abstract partial class ModuleRepository : NhRepository, IModuleRepository
    {
        public IQueryable<T> FetchQuery<T>(Expression<Func<T, bool>> predicate = null, bool isNewSession = false) where T : Entity
        {
            if (predicate == null)
            {
                return isNewSession ? (from x in NewSession.Query<T>() where !x.IsDeleted select x)
                                          : (from x in Session.Query<T>() where !x.IsDeleted select x);
            }
            else
            {
                // The predicate and the IsDeleted filter must both hold: if a predicate matches
                // three rows and one of them is deleted, two are returned.
                return isNewSession ? (from x in NewSession.Query<T>().Where(predicate) where !x.IsDeleted select x)
                                           : (from x in Session.Query<T>().Where(predicate) where !x.IsDeleted select x);
            }
        }

        public virtual ICriteria Query(Type type)
        {
            return Session.CreateCriteria(type).Add(Restrictions.Eq("IsDeleted", false));

        }

        public virtual long GetMaxCount<T>() where T : Entity
        {
            return Session.QueryOver<T>().RowCount();
        }

        public virtual T Get<T>(object obj)
           where T : Entity
        {
            // A non-Entity argument such as 42 or "42" goes through ToString and long.Parse, which
            // throws on text that is not a number.
            if (obj == null) return null;
            else if (obj is Entity) return Session.Get<T>(obj.SaftyGetProperty<long, Entity>(x => x.Id));
            else return Session.Get<T>(long.Parse(obj.ToString()));
        }

        public virtual T GetMirror<T>(object obj)
           where T : Entity
        {
            if (obj == null) return null;
            else if (obj is Entity) return NewSession.Get<T>(obj.SaftyGetProperty<long, Entity>(x => x.Id));
            else return NewSession.Get<T>(long.Parse(obj.ToString()));
        }


        public string GetlatestBillNoPrefix()
        {
            // Picks the non-null custom part of the most recently updated purchase order, using
            // MySQL-style limit syntax; UniqueResult gives null when no row qualifies.
            string part = CreateSQLQuery("select BillNoCustomPart from BILL_PURCHASE_ORDER where BillNoCustomPart is not null order by UpdatedTime desc limit 0,1").UniqueResult<string>();
           
            return part;
        }

        public override object Save(object obj, bool isNeedFlush = true)
        {
            obj.SaftyInvoke<Entity>(x =>
            {
                if (x.AddedTime == default(DateTime)) x.AddedTime = DateTime.Now;
                x.UpdatedTime = DateTime.Now;
            });
            // An entity not attached to this session but with a nonzero id is merged, and obj is
            // replaced by the attached copy that Merge returns, so the caller receives that copy.
            if (!Session.Contains(obj) && obj.SaftyGetProperty<bool, Entity>(x => x.Id != 0))
                obj = Session.Merge(obj);
            base.Save(obj, isNeedFlush);
            return obj;
        }
    }
}
