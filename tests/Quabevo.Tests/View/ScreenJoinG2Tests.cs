using System;
using System.IO;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// Joins of the 045 screens that only their built code shows (WPF does not load under Mono).
    /// </summary>
    public class ScreenJoinG2Tests
    {
        private static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void EveryPropertyTheContainersSetThroughDynamic_ExistsOnSomeType()
        {
            // The receipt and payment containers' tree clicks set the list's SearchString and LeftFilterKey through
            // dynamic: a name no class defines throws RuntimeBinderException, and the list never shows.
            var resolver = new DefaultAssemblyResolver();
            resolver.AddSearchDirectory(Dir);
            var modules = Directory.GetFiles(Dir, "Quabevo.*.dll").Concat(Directory.GetFiles(Dir, "Quabevo.*.exe"))
                .Where(f => !Path.GetFileName(f).StartsWith("Quabevo.Tests"))
                .Select(f => ModuleDefinition.ReadModule(f, new ReaderParameters { AssemblyResolver = resolver })).ToList();
            var properties = modules.SelectMany(m => m.GetTypes()).SelectMany(t => t.Properties).Where(p => p.SetMethod != null).Select(p => p.Name).ToList();
            var set = modules.Where(m => m.Name == "Quabevo.View.dll" || m.Name == "Quabevo.Shell.exe")
                .SelectMany(m => m.GetTypes()).SelectMany(t => t.Methods).Where(m => m.HasBody)
                .SelectMany(m => m.Body.Instructions.Where(i => i.Operand is MethodReference && ((MethodReference)i.Operand).DeclaringType.Name == "Binder" && ((MethodReference)i.Operand).Name == "SetMember")
                    .Select(i => { var s = i.Previous; while (s.OpCode != OpCodes.Ldstr) s = s.Previous; return m.DeclaringType.Name + "." + s.Operand; }))
                .ToList();
            Assert.NotEmpty(set);
            Assert.Empty(set.Where(s => !properties.Contains(s.Substring(s.IndexOf('.') + 1))));
        }
    }
}
