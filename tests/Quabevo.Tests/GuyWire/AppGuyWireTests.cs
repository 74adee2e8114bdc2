/*
 * Checks AppGuyWire's two-step start on an Autofac container: Wire followed by Configure raises
 * Completed once, however often either step is repeated, and Configure alone raises nothing.
 */
using System.IO;
using Autofac;
using Quabevo.Core.Common.SOACaller;
using Quabevo.GuyWire.Application;
using Quabevo.GuyWire.Interface.Configurators;
using Xunit;

namespace Quabevo.Tests.GuyWire
{
    public class AppGuyWireTests
    {
        [Fact]
        public void WireAndConfigureRaiseCompletedOnce()
        {
            var wire = new AppGuyWire();
            var raised = 0;
            // The handler only counts raisings, so a second raising would show up as 2 in the
            // assertion below.
            wire.Completed += (s, e) => raised++;
            wire.Wire();
            // Calling each step twice checks that repeats are ignored rather than raising
            // Completed again.
            wire.Wire();
            var container = new ContainerBuilder().Build();
            // The session factory opens the main store under DocumentPath, whose folder the shell makes on first start.
            Directory.CreateDirectory(Path.Combine(UrlHelper.DocumentPath, "QuabevoData"));
            wire.Configure(container);
            wire.Configure(container);
            Assert.Equal(1, raised);
            Assert.True(((IConfiguratorCompleted)wire).IsCompleted);
            // The NHibernate configurator hands the older repositories their session factory.
            Assert.Same(container.Resolve<NHibernate.ISessionFactory>(), container.Resolve<NHibernate.ISessionFactory>());
        }

        [Fact]
        public void ConfigureBeforeWireDoesNothing()
        {
            var wire = new AppGuyWire();
            var raised = 0;
            wire.Completed += (s, e) => raised++;
            wire.Configure(new ContainerBuilder().Build());
            Assert.Equal(0, raised);
            // Without a prior Wire, Configure leaves the wire incomplete as well as silent.
            Assert.False(wire.IsCompleted);
        }
    }
}
