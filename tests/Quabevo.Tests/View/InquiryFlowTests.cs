/*
 * Checks the requisition, inquiry, quote, online-inquiry and contract screens by reading
 * Quabevo.View.dll and Quabevo.Shell.exe with Mono.Cecil and by parsing their XAML sources, with
 * one test running the split screen itself. Read loads a module from the test output directory;
 * Calls lists what one method body calls; IsBillWithLines walks a type's bases. The static View
 * module is read once and shared by every test, so a missing or stale build in the output
 * directory fails them all at type initialization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using Quabevo.View.Base;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// Requisition, inquiry, quote, online inquiry and contract screens. Their saves, the lists' Read and the containers
    /// go through 008's base save and ViewManager, which resolve through ClassFactory (nothing under Mono), and 008's
    /// BillDetailViewModel&lt;T&gt; does not load under Mono, so these joins are read from the built code.
    /// </summary>
    public class InquiryFlowTests
    {
        private static readonly ModuleDefinition View = Read("Quabevo.View.dll");

        private static ModuleDefinition Read(string file)
        {
            // Resolve() on types from referenced assemblies, used by IsBillWithLines and the base
            // walks, only finds them through this search directory.
            var resolver = new DefaultAssemblyResolver();
            resolver.AddSearchDirectory(AppDomain.CurrentDomain.BaseDirectory);
            return ModuleDefinition.ReadModule(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), new ReaderParameters { AssemblyResolver = resolver });
        }

        /// <summary>
        /// Single throws unless exactly one overload of that name has a body; only call and
        /// callvirt count, so targets taken by ldftn or newobj are not listed.
        /// </summary>
        private static List<MethodReference> Calls(ModuleDefinition module, string type, string method)
        {
            return module.GetType(type).Methods.Single(m => m.Name == method && m.HasBody).Body.Instructions
                .Where(i => i.OpCode == OpCodes.Call || i.OpCode == OpCodes.Callvirt).Select(i => (MethodReference)i.Operand).ToList();
        }

        private static bool IsBillWithLines(TypeReference type)
        {
            // Resolve yields null when a base's assembly cannot be found, which ends the walk with
            // false; the prefix match also accepts the generic BillInfoWithProd`1.
            for (var t = type.Resolve(); t != null; t = t.BaseType == null ? null : t.BaseType.Resolve())
                if (t.Name.StartsWith("BillInfoWithProd")) return true;
            return false;
        }

        [Fact]
        public void BillSaves_HandTheLocalServiceTheLinesEditedOnScreen()
        {
            // The screens edit UIProdInfos/UISupplierInfos; the 064 services write ProdInfos/SupplierInfos.
            var unreset = new List<string>();
            // Every parameterless Save with a body, in any type of the module.
            foreach (var save in View.GetTypes().SelectMany(t => t.Methods).Where(m => m.Name == "Save" && !m.HasParameters && m.HasBody))
            {
                var reset = false;
                foreach (var call in save.Body.Instructions.Where(i => i.OpCode == OpCodes.Call || i.OpCode == OpCodes.Callvirt).Select(i => (MethodReference)i.Operand))
                {
                    // reset stays true for the rest of the method once either call has been seen,
                    // in IL order rather than run order: ResetObservableCollection then SaveBill
                    // passes, while SaveBill then ResetObservableCollection is recorded.
                    reset |= call.Name == "ResetObservableCollection" || call.Name == "set_ProdInfos";
                    // Only a Save* or Modify* call on a Quabevo.Data.Service type, taking one
                    // argument whose type derives from BillInfoWithProd, counts as a bill save.
                    if (!reset && call.DeclaringType.Namespace == "Quabevo.Data.Service" && (call.Name.StartsWith("Save") || call.Name.StartsWith("Modify"))
                        && call.Parameters.Count == 1 && IsBillWithLines(call.Parameters[0].ParameterType))
                        unreset.Add(save.DeclaringType.Name + " -> " + call.Name);
                }
            }
            // Each entry reads "screen type -> service call", naming the save that ran before the
            // lines were reset.
            Assert.Empty(unreset);
            // The inquiry's own save leaves its suppliers alone, so the screen writes them too.
            Assert.Contains(Calls(View, "Quabevo.View.InquireBill.ViewModels.InquireBillDetailViewModel", "Save"), c => c.Name == "ModifySupplierInfoOfInquire");
        }

        [Fact]
        public void NewQuoteSave_TakesItsNumberAgainFromTheQuotesStoredByThen()
        {
            // Two new quotes opened on one inquiry before either saves were given the same number at open.
            Assert.Contains(Calls(View, "Quabevo.View.QuoteBill.ViewModels.QuoteBillDetailViewModel", "Save"), c => c.Name == "GetQuoteMaxIndexNo");
        }

        [Fact]
        public void QuoteAndContractLists_OpenTheReadScreenWithTheCurrentRecord()
        {
            foreach (var list in new[] { "Quabevo.View.QuoteBill.ViewModels.QuoteBillListManagerViewModel", "Quabevo.View.Contract.ViewModels.ContractListManagerViewModel" })
            {
                // Single throws if the list's Read has no ShowReadDetail call, or more than one.
                var body = View.GetType(list).Methods.Single(m => m.Name == "Read" && !m.HasParameters).Body.Instructions;
                var show = body.Single(i => i.Operand is MethodReference && ((MethodReference)i.Operand).Name == "ShowReadDetail");
                // The instruction just before the call pushes its last argument, so this only
                // rules out a literal null in that position.
                Assert.NotEqual(OpCodes.Ldnull, show.Previous.OpCode);
            }
        }

        [Fact]
        public void OnlineInquiryList_ShowsInTheContainerTheShellOpens()
        {
            // The type the shell's OnlineInquiryTool passes as ShowContainer's generic argument
            // must be the one the list's ContainerViewModel getter asks GetInstance for, compared
            // by full name.
            var shown = Calls(Read("Quabevo.Shell.exe"), "Quabevo.Shell.ViewModels.ShellViewModel", "OnlineInquiryTool")
                .OfType<GenericInstanceMethod>().Single(c => c.Name == "ShowContainer").GenericArguments.Single();
            var listIn = Calls(View, "Quabevo.View.InquiryAndQuotation.ViewModels.InquiryListManagerViewModel", "get_ContainerViewModel")
                .OfType<GenericInstanceMethod>().Single(c => c.Name == "GetInstance").GenericArguments.Single();
            Assert.Equal(shown.FullName, listIn.FullName);
        }

        [Fact]
        public void SplittingAnInquiryWhoseProductsShareOneLevel2Category_KeepsThemInOneSplitBill()
        {
            // 分单 of an inquiry whose products all sit in one level-2 category with no third level: they are regrouped
            // by level 2 into one bill.
            var inquiry = new InquireBillInfo { UIProdInfos = new System.Collections.ObjectModel.ObservableCollection<ProdInfoOfInquire>() };
            // Each entry is "product name:category path"; both share the level-2 path with no
            // third level.
            foreach (var prod in new[] { "Resistor:电子 > 电阻", "Capacitor:电子 > 电阻" })
                inquiry.UIProdInfos.Add(new ProdInfoOfInquire { ProdName = prod.Split(':')[0], QuabevoCatCnFullText = prod.Split(':')[1], Quantity = 1 });
            // The split screen's constructor takes two arguments, both given as null here.
            var split = (IDetailViewModel)Activator.CreateInstance(typeof(ViewLoader).Assembly.GetType("Quabevo.View.InquireBill.ViewModels.InquireBillSplitDetailViewModel", true), new object[] { null, null });
            split.Init(inquiry, null);
            ((IActivate)split).Activate();

            var bills = (System.Collections.IEnumerable)split.GetType().GetProperty("InquireBillSplitInfos").GetValue(split, null);
            var prods = bills.Cast<object>().Select(b => ((IEnumerable<ProdInfoOfInquire>)b.GetType().GetProperty("Prods").GetValue(b, null)).Select(x => x.ProdName).OrderBy(x => x).ToList()).ToList();
            // Assert.Single requires exactly one split bill, and the sort makes the comparison
            // independent of the order within it.
            Assert.Equal(new[] { "Capacitor", "Resistor" }, Assert.Single(prods));
        }

        [Fact]
        public void InquiryPublishAndSplitBindTheirSettings_ThePortalOpensTheSetAddress_AndTheContractLinesCanBeTicked()
        {
            // Climbs from the output directory to the folder holding Quabevo.sln; if none exists,
            // dir becomes null and the loop throws.
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Quabevo.sln"))) dir = dir.Parent;
            // A key such as "InquireBill.Views.X" maps to
            // Quabevo.View/src/InquireBill/Views/X.xaml.
            Func<string, XDocument> xaml = view => XDocument.Load(Path.Combine(dir.FullName, "Quabevo.View", "src", view.Replace('.', Path.DirectorySeparatorChar) + ".xaml"));
            Func<XElement, string> name = e => (string)e.Attribute(XName.Get("Name", "http://schemas.microsoft.com/winfx/2006/xaml"));
            const string publish = "InquireBill.Views.InquireBillPublishQuabevoDetailView", split = "InquireBill.Views.InquireBillSplitDetailView";
            // The settings the view models read (their actions: ScreenJoinTests): publish's invite mode, contact flag,
            // deadline and "choose a supplier" hint, the split's level-2/level-3 grouping, the online inquiry's invite mode.
            var bound = new Dictionary<string, string[]>
            {
                { publish, new[] { "InviteFlag", "ConnectionFlag", "QuoteDeadlineDate", "SupplierChooseTextBlock" } },
                { split, new[] { "SplitMode" } },
                { "InquiryAndQuotation.Views.InquiryDetailView", new[] { "InviteFlag", "ConnectionFlag" } },
            };
            foreach (var view in bound)
            {
                var methods = new List<MethodDefinition>();
                // The view model is the view's name with Views changed to ViewModels plus "Model";
                // public methods of its bases are collected too, so an inherited setter counts.
                for (var t = View.GetType("Quabevo.View." + view.Key.Replace(".Views.", ".ViewModels.") + "Model"); t != null; t = t.BaseType == null ? null : t.BaseType.Resolve())
                    methods.AddRange(t.Methods.Where(m => m.IsPublic));
                // Takes the first word after "{Binding " at the start of any attribute value; \w
                // stops at '/', so "{Binding InfoCollectionView/UIProdInfos}" yields
                // "InfoCollectionView".
                var bindings = xaml(view.Key).Descendants().SelectMany(e => e.Attributes()).Select(a => Regex.Match(a.Value, @"^\{Binding (\w+)")).Where(m => m.Success).Select(m => m.Groups[1].Value).ToList();
                foreach (var property in view.Value)
                    Assert.True(bindings.Contains(property) && methods.Any(m => m.Name == "set_" + property), view.Key + ": " + property);
            }
            // Publish sends InviteFlag's three modes (0 whole web, 1 also invited, 2 invited only): each has its choice.
            var modes = xaml(publish).Descendants().Single(e => (string)e.Attribute("SelectedIndex") == "{Binding InviteFlag}");
            // Exactly three ComboBoxItem children, one per InviteFlag mode.
            Assert.Equal(3, modes.Elements().Count(e => e.Name.LocalName == "ComboBoxItem"));

            // 优采采购网 opens the online-inquiry address the program is set up with (SiteSetting's InquireUri).
            var page = xaml("InquiryAndQuotation.Views.InquiryListManagerView").Descendants().Single(e => name(e) == "btnOpenPage");
            Assert.Contains("[Action OpenPage(btnOpenPage.Tag)]", page.Attributes().Single(a => a.Name.LocalName == "Message.Attach").Value);
            // The Tag must be exactly an x:Static of QuabevoWebApiUrl.InquireUri; group 1 is the
            // XAML prefix used.
            var tag = Regex.Match((string)page.Attribute("Tag"), @"^\{x:Static (\w+):QuabevoWebApiUrl\.InquireUri\}$");
            // The prefix has to map to the SOACaller namespace in Quabevo.Core.Common, so the Tag
            // resolves to that class and not another of the same name.
            Assert.Equal("clr-namespace:Quabevo.Core.Common.SOACaller;assembly=Quabevo.Core.Common", page.GetNamespaceOfPrefix(tag.Groups[1].Value).NamespaceName);
            // The property must exist in the built Quabevo.Core.Common.dll with a static getter,
            // as x:Static requires.
            Assert.Contains(Read("Quabevo.Core.Common.dll").GetType("Quabevo.Core.Common.SOACaller.QuabevoWebApiUrl").Properties, p => p.Name == "InquireUri" && p.GetMethod.IsStatic);

            // 订购选中项 orders the lines of the current contract that are ticked (IsSelected).
            var lines = xaml("Contract.Views.ContractListManagerView").Descendants().Single(e => name(e) == "contractProdInfosDG");
            // The grid lists the lines of the list's current contract through the collection
            // view's current-item path.
            Assert.Equal("{Binding InfoCollectionView/UIProdInfos}", (string)lines.Attribute("ItemsSource"));
            // The ?? "" lets a CheckBox without IsChecked fail the match instead of throwing.
            Assert.Contains(lines.Descendants(), e => e.Name.LocalName == "CheckBox" && ((string)e.Attribute("IsChecked") ?? "").StartsWith("{Binding IsSelected"));
        }
    }
}
