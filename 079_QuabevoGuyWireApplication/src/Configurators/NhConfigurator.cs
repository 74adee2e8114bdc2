using System;
using Quabevo.GuyWire.Interface.Configurators;
using Autofac;
using Autofac.Builder;
using Autofac.Core;

namespace Quabevo.GuyWire.Application.Configurators
{
    public class NhConfigurator : IConfigurator
    {
        public Action AfterConfiguration { get; set; }
        protected void Configuration(ContainerBuilder builder)
        {

        }

        public virtual void Configure(IContainer rootContainer)
        {

            var builder = new ContainerBuilder();
            Configuration(builder);
            // Registrations are built in a fresh builder and then merged into the existing root
            // container, so services registered earlier stay in place.
            builder.Update(rootContainer);

            // The hook runs only after the update, so handlers can resolve the new registrations.
            if (AfterConfiguration != null)
                AfterConfiguration();
        }
    }
}
