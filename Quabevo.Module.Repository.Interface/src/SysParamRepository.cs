/*
 * Gives this repository its own session source: the factory is built lazily from
 * UnitOfWork.Configuration_SD, and the ordinary and stateless sessions are opened from it on first
 * access and reused afterwards.
 */
using Quabevo.Core.NH;
using NHibernate.Criterion;
using NHibernate;

namespace Quabevo.Module.Repository.Interface
{
    public partial class SysParamRepository : NhRepository, ISysParamRepository
    {
        public override ISessionFactory SessionFactory
        {
            get
            {
                return _factory??(_factory = UnitOfWork.Configuration_SD.BuildSessionFactory());
            }
        }
        public override ISession Session
        {
            get
            {
                // Goes through the SessionFactory property, so the first session access also
                // builds the factory.
                return _session ?? (_session = this.SessionFactory.OpenSession());
            }
        }
        public override IStatelessSession StatelessSession
        {
            get
            {
                return _statelessSession ?? (_statelessSession = this.SessionFactory.OpenStatelessSession());
            }
        }
    }
}
