using System;
using System.IO;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Xunit;

namespace Quabevo.Tests.Shell
{
    /// <summary>
    /// The shell's start (044 AppBootstrapper.Configure needs WPF, so its code is read, not run): once the data layer is
    /// registered it starts the data caches that the services' SaveWithCache and Cache&lt;T&gt; use.
    /// </summary>
    public class ShellStartTests
    {
        [Fact]
        public void StartUpStartsTheDataCachesAfterRegisteringTheDataLayer()
        {
            var resolver = new DefaultAssemblyResolver();
            resolver.AddSearchDirectory(AppDomain.CurrentDomain.BaseDirectory);
            var shell = ModuleDefinition.ReadModule(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Quabevo.Shell.exe"), new ReaderParameters { AssemblyResolver = resolver });
            var calls = shell.GetType("Quabevo.Shell.AppBootstrapper").Methods.Single(m => m.Name == "Configure").Body.Instructions
                .Where(i => i.OpCode == OpCodes.Call || i.OpCode == OpCodes.Callvirt)
                .Select(i => (MethodReference)i.Operand).Select(m => m.DeclaringType.FullName + "." + m.Name).ToList();
            var registered = calls.IndexOf("Quabevo.Core.Container.ClassFactory.RegisterAssemblies");
            var init = calls.IndexOf("Quabevo.Data.Service.Cache.Init");
            var load = calls.IndexOf("Quabevo.Data.Service.Cache.BackGroundLoad");
            Assert.True(registered >= 0 && registered < init && init < load, string.Join("\n", calls));
        }
    }
}
