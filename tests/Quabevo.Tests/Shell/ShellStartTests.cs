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
    /// registered it starts the data caches that the services' SaveWithCache and Cache&lt;T&gt; use; the application's
    /// resources hold what the screens look up.
    /// </summary>
    public class ShellStartTests
    {
        private static ModuleDefinition Read(string file)
        {
            var resolver = new DefaultAssemblyResolver();
            resolver.AddSearchDirectory(AppDomain.CurrentDomain.BaseDirectory);
            return ModuleDefinition.ReadModule(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), new ReaderParameters { AssemblyResolver = resolver });
        }

        [Fact]
        public void StartUpStartsTheDataCachesAfterRegisteringTheDataLayer()
        {
            var shell = Read("Quabevo.Shell.exe");
            var calls = shell.GetType("Quabevo.Shell.AppBootstrapper").Methods.Single(m => m.Name == "Configure").Body.Instructions
                .Where(i => i.OpCode == OpCodes.Call || i.OpCode == OpCodes.Callvirt)
                .Select(i => (MethodReference)i.Operand).Select(m => m.DeclaringType.FullName + "." + m.Name).ToList();
            var registered = calls.IndexOf("Quabevo.Core.Container.ClassFactory.RegisterAssemblies");
            var init = calls.IndexOf("Quabevo.Data.Service.Cache.Init");
            var load = calls.IndexOf("Quabevo.Data.Service.Cache.BackGroundLoad");
            Assert.True(registered >= 0 && registered < init && init < load, string.Join("\n", calls));
        }

        [Fact]
        public void EveryApplicationResourceTheScreensLookUpIsDefinedInTheShell()
        {
            // Application.Current.FindResource throws on a missing key; the purchase and sale lists look up two styles
            // when their class is first used, so the 采购/销售 tabs did not open.
            var keys = new[] { "Quabevo.Shell.exe", "Quabevo.View.dll" }.SelectMany(file => Read(file).GetTypes())
                .SelectMany(t => t.Methods).Where(m => m.HasBody).SelectMany(m => m.Body.Instructions)
                .Where(i => (i.OpCode == OpCodes.Call || i.OpCode == OpCodes.Callvirt) && ((MethodReference)i.Operand).Name == "FindResource"
                    && ((MethodReference)i.Operand).DeclaringType.Name == "Application" && i.Previous.OpCode == OpCodes.Ldstr)
                .Select(i => (string)i.Previous.Operand).Distinct().ToList();
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Quabevo.sln"))) dir = dir.Parent;
            var app = File.ReadAllText(Path.Combine(dir.FullName, "Quabevo.Shell", "src", "App.xaml"));
            Assert.NotEmpty(keys);
            Assert.Empty(keys.Where(key => !app.Contains("x:Key=\"" + key + "\"")));
        }

        [Fact]
        public void LoadingHandsAFalseResultToTheFailureCallback()
        {
            // QuabevoRequest's func returns false on a rejected answer and leaves all failure handling (server message,
            // re-login, renew prompt) to the callback; ShellViewModel.Loading runs on a worker and UIThread, which do
            // nothing under Mono, so its code is read: the callback is handed on in the finally block, not only on a throw.
            var lambdas = Read("Quabevo.Shell.exe").GetType("Quabevo.Shell.ViewModels.ShellViewModel").NestedTypes
                .SelectMany(t => t.Methods).Where(m => m.HasBody).ToList();
            var failure = lambdas.Single(m => m.Body.Instructions.Any(i => i.Operand is MethodReference
                && ((MethodReference)i.Operand).DeclaringType.FullName == "System.Action`1<System.Exception>" && ((MethodReference)i.Operand).Name == "Invoke"));
            var worker = lambdas.Single(m => m.Body.Instructions.Any(i => i.OpCode == OpCodes.Ldftn && ((MethodReference)i.Operand).Resolve() == failure));
            var handedOn = worker.Body.Instructions.Single(i => i.OpCode == OpCodes.Ldftn && ((MethodReference)i.Operand).Resolve() == failure);
            Assert.Contains(worker.Body.ExceptionHandlers, h => h.HandlerType == ExceptionHandlerType.Finally
                && h.HandlerStart.Offset <= handedOn.Offset && handedOn.Offset < h.HandlerEnd.Offset);
        }
    }
}
