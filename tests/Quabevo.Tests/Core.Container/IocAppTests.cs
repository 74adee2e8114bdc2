/*
 * Checks which assembly name IocApp passes to its static GetInstance delegate: Get<T> passes the
 * full name of T's assembly, with or without extra arguments, while GetRoot<T> passes null.
 */
using System.Collections.Generic;
using Quabevo.Core.Container;
using Xunit;

namespace Quabevo.Tests.Core.Container
{
    public interface IPart { }

    public class Part : IPart { }

    /// <summary>Shares IocApp.GetInstance with the NH tests, so it runs in their collection.</summary>
    [Collection("Quabevo_SD")]
    public class IocAppTests
    {
        [Fact]
        public void LookupsPassTheTypesAssemblyAndTheRootPassesNull()
        {
            var saved = IocApp.GetInstance;
            var names = new List<string>();
            IocApp.GetInstance = (name, type, key) => { names.Add(name); return new Part(); };
            try
            {
                IocApp.Get<IPart>();
                IocApp.Get<IPart>(null, 1);
                IocApp.GetRoot<IPart>();
            }
            finally
            {
                // Restored in finally because the delegate is static and shared with other tests.
                IocApp.GetInstance = saved;
            }
            var assembly = typeof(IPart).Assembly.FullName;
            Assert.Equal(new[] { assembly, assembly, null }, names);
        }
    }
}
