/*
 * Adds an NHibernate session factory to an already-built Autofac container, then runs an optional
 * callback only after the registration is merged in, so a handler can resolve ISessionFactory.
 */
using System;
using Quabevo.GuyWire.Interface.Configurators;
using Autofac;
using Autofac.Builder;
using Autofac.Core;
using NHibernate;
using Quabevo.Core.NH;

namespace Quabevo.GuyWire.Application.Configurators
{
    public class NhConfigurator : IConfigurator
    {
        public Action AfterConfiguration { get; set; }
        protected void Configuration(ContainerBuilder builder)
        {
            // The session factory of 004's main-store settings, which the NHibernate repositories take through IocApp.
            builder.Register(c => UnitOfWork.Configuration.BuildSessionFactory()).As<ISessionFactory>().SingleInstance();
        }

        public virtual void Configure(IContainer rootContainer)
        {

            var builder = new ContainerBuilder();
            Configuration(builder);
            builder.Update(rootContainer);

            if (AfterConfiguration != null)
                AfterConfiguration();
        }
    }
}
