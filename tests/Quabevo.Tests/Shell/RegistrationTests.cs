/*
 * Loads the Quabevo assemblies with Mono.Cecil and scans method bodies for calls that carry
 * explicit type arguments. Registration calls, plus the concrete classes of the scanned
 * assemblies, build the set of registered names. The first test compares that set with every type
 * resolved through ClassFactory or ViewManager. The second maps each registered service to its
 * implementations and checks that every view model the shell opens has a view type with a matching
 * name. Both tests list every offender in the assertion message rather than stopping at the first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Xunit;

namespace Quabevo.Tests.Shell
{
    /// <summary>
    /// The screens' assemblies need WPF to load, which Mono lacks, so their code is read, not run: the registrations that
    /// AppBootstrapper makes (ClassFactory.RegisterType*&lt;TImpl, TService&gt; in the shell and ViewLoader, and the scan of
    /// Data.Service, Data.Repository and the shell, as implemented interfaces and as themselves) against every type the
    /// screens resolve through ClassFactory.GetInstance&lt;T&gt; or ViewManager.
    /// </summary>
    public class RegistrationTests
    {
        private static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Every concrete, non-generic class in these assemblies counts as registered under its own
        /// name, its base types' names and all their interfaces.
        /// </summary>
        private static readonly string[] Scanned = { "Quabevo.Data.Service.dll", "Quabevo.Data.Repository.dll", "Quabevo.Shell.exe" };
        /// <summary>
        /// Method names that resolve a type from their single type argument; calls to them on
        /// ClassFactory or ViewManager are what the tests check.
        /// </summary>
        private static readonly string[] Resolvers = { "GetInstance", "ShowScreen", "ShowContainer", "ShowReadDetail", "ShowDetail", "ShowList", "ShowDetailDialog", "ShowDialog", "GetViewModel" };

        private static IEnumerable<ModuleDefinition> Modules()
        {
            var resolver = new DefaultAssemblyResolver();
            resolver.AddSearchDirectory(Dir);
            // Skips the test assemblies and the Module and Domain assemblies, except the two
            // Module assemblies added back below; the resolver searches the same directory so that
            // references between these assemblies resolve.
            return Directory.GetFiles(Dir, "Quabevo.*").Where(f => f.EndsWith(".dll") || f.EndsWith(".exe"))
                .Where(f => !Path.GetFileName(f).StartsWith("Quabevo.Tests") && !Path.GetFileName(f).StartsWith("Quabevo.Module.") && !Path.GetFileName(f).StartsWith("Quabevo.Domain."))
                .Concat(Directory.GetFiles(Dir, "Quabevo.Module.Bill.Base.dll")).Concat(Directory.GetFiles(Dir, "Quabevo.Module.CustomOutPut.dll"))
                .Select(f => ModuleDefinition.ReadModule(f, new ReaderParameters { AssemblyResolver = resolver }));
        }

        private static IEnumerable<GenericInstanceMethod> Calls(ModuleDefinition module)
        {
            // Keeps only call and callvirt instructions whose operand is a generic method
            // instance, so only calls written with type arguments, such as GetInstance<T>(), are
            // seen.
            return module.GetTypes().SelectMany(t => t.Methods).Where(m => m.HasBody)
                .SelectMany(m => m.Body.Instructions).Where(i => i.OpCode == OpCodes.Call || i.OpCode == OpCodes.Callvirt)
                .Select(i => i.Operand).OfType<GenericInstanceMethod>();
        }

        private static IEnumerable<string> SelfAndInterfaces(TypeDefinition type)
        {
            // Walks the base type chain; a base that cannot be resolved ends the walk, and names
            // can repeat when interfaces are shared.
            for (var t = type; t != null; t = Resolve(t.BaseType))
            {
                yield return t.FullName;
                foreach (var i in t.Interfaces.Select(x => Resolve(x.InterfaceType)).Where(x => x != null))
                    foreach (var name in SelfAndInterfaces(i)) yield return name;
            }
        }

        private static TypeDefinition Resolve(TypeReference type)
        {
            // An assembly that cannot be resolved gives null instead of failing the test.
            try { return type == null ? null : type.Resolve(); } catch (AssemblyResolutionException) { return null; }
        }

        [Fact]
        public void EveryTypeTheScreensResolveIsRegistered()
        {
            var modules = Modules().ToList();
            var registered = new HashSet<string>();
            // GenericArguments[1] is the service type, following the RegisterType<TImpl, TService>
            // order.
            foreach (var call in modules.SelectMany(Calls).Where(c => c.DeclaringType.Name == "ClassFactory" && c.Name.StartsWith("RegisterType")))
                registered.Add(call.GenericArguments[1].FullName);
            foreach (var type in modules.Where(m => Scanned.Contains(m.Name)).SelectMany(m => m.GetTypes()).Where(t => t.IsClass && !t.IsAbstract && !t.HasGenericParameters))
                registered.UnionWith(SelfAndInterfaces(type));

            // Calls whose type argument is a type parameter are skipped, so generic helpers that
            // pass their own T along are not checked; each missing type is listed once, together
            // with the assembly that resolves it.
            var missing = modules.SelectMany(m => Calls(m).Select(c => new { Call = c, Module = m.Name }))
                .Where(x => (x.Call.DeclaringType.Name == "ClassFactory" || x.Call.DeclaringType.Name == "ViewManager") && Resolvers.Contains(x.Call.Name))
                .Where(x => x.Call.GenericArguments.Count == 1 && !x.Call.GenericArguments[0].IsGenericParameter && x.Call.GenericArguments[0].Namespace.StartsWith("Quabevo"))
                .Where(x => !registered.Contains(x.Call.GenericArguments[0].FullName))
                .Select(x => x.Call.GenericArguments[0].FullName + " (" + x.Module + ")").Distinct().OrderBy(x => x).ToList();
            Assert.True(missing.Count == 0, "Resolved but registered nowhere:\n" + string.Join("\n", missing));
        }

        /// <summary>
        /// Every view model the shell opens (resolves through ClassFactory or ViewManager) is, as registered, a class whose
        /// view the Caliburn view locator finds: Name.ViewModels.XViewModel gives Name.Views.XView, else XView beside it.
        /// </summary>
        [Fact]
        public void EveryScreenTheShellOpensHasAView()
        {
            var modules = Modules().ToList();
            var types = modules.SelectMany(m => m.GetTypes()).ToList();
            var typeNames = new HashSet<string>(types.Select(t => t.FullName));
            var implementations = new Dictionary<string, List<string>>();
            // Maps each service name to every implementation registered for it; SelfAndInterfaces
            // is deduplicated so that a class is added only once per name.
            foreach (var call in modules.SelectMany(Calls).Where(c => c.DeclaringType.Name == "ClassFactory" && c.Name.StartsWith("RegisterType")))
                Add(implementations, call.GenericArguments[1].FullName, call.GenericArguments[0].FullName);
            foreach (var type in modules.Where(m => Scanned.Contains(m.Name)).SelectMany(m => m.GetTypes()).Where(t => t.IsClass && !t.IsAbstract && !t.HasGenericParameters))
                foreach (var name in SelfAndInterfaces(type).Distinct())
                    Add(implementations, name, type.FullName);

            var shell = modules.Single(m => m.Name == "Quabevo.Shell.exe");
            // Only the shell's own calls count, and only type arguments whose names end in
            // ViewModel.
            var opened = Calls(shell).Where(c => (c.DeclaringType.Name == "ClassFactory" || c.DeclaringType.Name == "ViewManager") && Resolvers.Contains(c.Name))
                .Where(c => c.GenericArguments.Count == 1 && c.GenericArguments[0].Name.EndsWith("ViewModel"))
                .Select(c => c.GenericArguments[0].FullName).Distinct();
            // A type with no known implementation adds nothing here and is left to the first test.
            var withoutView = opened.SelectMany(t => implementations.ContainsKey(t) ? implementations[t] : new List<string>())
                .Distinct().Where(impl => !ViewCandidates(impl).Any(typeNames.Contains)).OrderBy(x => x).ToList();
            Assert.True(withoutView.Count == 0, "Opened by the shell but no view found:\n" + string.Join("\n", withoutView));
        }

        private static void Add(Dictionary<string, List<string>> map, string key, string value)
        {
            List<string> list;
            if (!map.TryGetValue(key, out list))
                map[key] = list = new List<string>();
            list.Add(value);
        }

        private static IEnumerable<string> ViewCandidates(string viewModel)
        {
            // A name that does not end in ViewModel has no candidates, so such an implementation
            // always counts as having no view.
            if (!viewModel.EndsWith("ViewModel"))
                yield break;
            // Drops the trailing Model: A.ViewModels.OrderViewModel becomes
            // A.ViewModels.OrderView, which is yielded first as A.Views.OrderView and then
            // unchanged.
            var view = viewModel.Substring(0, viewModel.Length - "Model".Length);
            yield return view.Replace(".ViewModels.", ".Views.");
            yield return view;
        }
    }
}
