using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;
using System.Xml.Linq;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// 045's list views (their XAML sources; WPF does not run here) against what the actions they run read: the picked row
    /// reaches GetCurrentInfo only through a grid that keeps the list's default view's current item in step
    /// (IsSynchronizedWithCurrentItem), and GetCurrentInfos reads the grid's selected rows only once DataGridLoaded($source)
    /// registered the grid. The list view models and their bases (045, 008, 005) are read from their metadata; a picker's
    /// rows are built under Mono too, on the PresentationFramework stand-in's collection view.
    /// </summary>
    public class ListSelectionTests
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly Dictionary<short, OpCode> OpCodesByValue = typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);
        private static readonly Dictionary<string, KeyValuePair<PEReader, TypeDefinitionHandle>> Types = Load();

        private static Dictionary<string, KeyValuePair<PEReader, TypeDefinitionHandle>> Load()
        {
            var types = new Dictionary<string, KeyValuePair<PEReader, TypeDefinitionHandle>>();
            foreach (var name in new[] { "Quabevo.View.dll", "Quabevo.Module.Bill.Base.dll", "Quabevo.Core.ViewModelComponent.dll" })
            {
                var pe = new PEReader(File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name)));
                foreach (var handle in pe.GetMetadataReader().TypeDefinitions)
                    types[Name(pe.GetMetadataReader(), handle)] = new KeyValuePair<PEReader, TypeDefinitionHandle>(pe, handle);
            }
            return types;
        }

        /// <summary>The 045 views with their view model as the view locator pairs them: N.Views.XView is N.ViewModels.XViewModel's, else XViewModel's beside it.</summary>
        private static IEnumerable<KeyValuePair<XDocument, string>> Views()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Quabevo.sln"))) dir = dir.Parent;
            foreach (var file in Directory.GetFiles(Path.Combine(dir.FullName, "Quabevo.View", "src"), "*.xaml", SearchOption.AllDirectories))
            {
                var xaml = XDocument.Load(file);
                var view = (string)xaml.Root.Attribute(X + "Class");
                var model = view == null ? null : new[] { view.Replace(".Views.", ".ViewModels.") + "Model", view + "Model" }.FirstOrDefault(Types.ContainsKey);
                if (model != null) yield return new KeyValuePair<XDocument, string>(xaml, model);
            }
        }

        /// <summary>A type's name; a generic instance's is its definition's (ListManagerViewModel`1).</summary>
        private static string Name(MetadataReader md, EntityHandle handle)
        {
            switch (handle.Kind)
            {
                case HandleKind.TypeDefinition:
                    var def = md.GetTypeDefinition((TypeDefinitionHandle)handle);
                    return def.IsNested ? Name(md, def.GetDeclaringType()) + "/" + md.GetString(def.Name) : md.GetString(def.Namespace) + "." + md.GetString(def.Name);
                case HandleKind.TypeReference:
                    var reference = md.GetTypeReference((TypeReferenceHandle)handle);
                    return md.GetString(reference.Namespace) + "." + md.GetString(reference.Name);
                case HandleKind.TypeSpecification:
                    var blob = md.GetBlobReader(md.GetTypeSpecification((TypeSpecificationHandle)handle).Signature);
                    return blob.ReadSignatureTypeCode() == SignatureTypeCode.GenericTypeInstance && blob.ReadSignatureTypeCode() != 0 ? Name(md, blob.ReadTypeHandle()) : null;
                default:
                    return null;
            }
        }

        private static int Parameters(MetadataReader md, BlobHandle signature)
        {
            var blob = md.GetBlobReader(signature);
            if (blob.ReadSignatureHeader().IsGeneric) blob.ReadCompressedInteger();
            return blob.ReadCompressedInteger();
        }

        /// <summary>The view model and its bases, most derived first.</summary>
        private static List<string> Chain(string model)
        {
            var chain = new List<string>();
            for (var type = model; type != null && Types.ContainsKey(type);)
            {
                chain.Add(type);
                var md = Types[type].Key.GetMetadataReader();
                var baseType = md.GetTypeDefinition(Types[type].Value).BaseType;
                type = baseType.IsNil ? null : Name(md, baseType);
            }
            return chain;
        }

        /// <summary>The methods that run for a name (and a parameter count, or any), looked up from the chain's type at <paramref name="from"/> upwards.</summary>
        private static IEnumerable<KeyValuePair<PEReader, MethodDefinition>> Find(List<string> chain, int from, string name, int parameters)
        {
            for (var i = Math.Max(from, 0); i < chain.Count; i++)
            {
                var pe = Types[chain[i]].Key;
                var md = pe.GetMetadataReader();
                var found = md.GetTypeDefinition(Types[chain[i]].Value).GetMethods().Select(md.GetMethodDefinition)
                    .Where(m => md.GetString(m.Name) == name && (parameters < 0 || Parameters(md, m.Signature) == parameters)).ToList();
                if (found.Count > 0) return found.Select(m => new KeyValuePair<PEReader, MethodDefinition>(pe, m));
            }
            return Enumerable.Empty<KeyValuePair<PEReader, MethodDefinition>>();
        }

        /// <summary>
        /// Whether an action the view runs reaches the list's parameterless method of that name: through the methods it calls
        /// on the view model (a virtual call to the most derived one) and the lambdas it hands on.
        /// </summary>
        private static bool Reaches(string model, IEnumerable<string> actions, string name)
        {
            var chain = Chain(model);
            var queue = new Queue<KeyValuePair<PEReader, MethodDefinition>>(actions.SelectMany(a => Find(chain, 0, a, -1)));
            var seen = new HashSet<string>();
            while (queue.Count > 0)
            {
                var pe = queue.Peek().Key;
                var method = queue.Dequeue().Value;
                var md = pe.GetMetadataReader();
                if (method.RelativeVirtualAddress == 0 || !seen.Add(pe.GetHashCode() + ":" + method.RelativeVirtualAddress)) continue;
                var il = pe.GetMethodBody(method.RelativeVirtualAddress).GetILBytes();
                for (var i = 0; i < il.Length;)
                {
                    var code = il[i] == 0xFE ? OpCodesByValue[(short)(0xFE00 | il[i + 1])] : OpCodesByValue[il[i]];
                    i += code.Size;
                    if (code == OpCodes.Call || code == OpCodes.Callvirt || code == OpCodes.Ldftn || code == OpCodes.Ldvirtftn || code == OpCodes.Newobj)
                    {
                        var target = MetadataTokens.EntityHandle(BitConverter.ToInt32(il, i));
                        if (target.Kind == HandleKind.MethodSpecification) target = md.GetMethodSpecification((MethodSpecificationHandle)target).Method;
                        string called, owner;
                        int parameters;
                        if (target.Kind == HandleKind.MethodDefinition)
                        {
                            var def = md.GetMethodDefinition((MethodDefinitionHandle)target);
                            called = md.GetString(def.Name);
                            owner = Name(md, def.GetDeclaringType());
                            parameters = Parameters(md, def.Signature);
                            // A lambda's body, in the view model's class or in a closure class nested in one of the chain.
                            if (owner.Contains("/") && chain.Contains(owner.Substring(0, owner.IndexOf('/')))) queue.Enqueue(new KeyValuePair<PEReader, MethodDefinition>(pe, def));
                        }
                        else if (target.Kind == HandleKind.MemberReference)
                        {
                            var reference = md.GetMemberReference((MemberReferenceHandle)target);
                            called = md.GetString(reference.Name);
                            owner = Name(md, reference.Parent);
                            parameters = reference.GetKind() == MemberReferenceKind.Method ? Parameters(md, reference.Signature) : -1;
                        }
                        else { called = owner = null; parameters = -1; }
                        if (owner != null && chain.Contains(owner))
                        {
                            if (called == name && parameters == 0) return true;
                            foreach (var next in Find(chain, code == OpCodes.Call || code == OpCodes.Ldftn ? chain.IndexOf(owner) : 0, called, parameters)) queue.Enqueue(next);
                        }
                    }
                    i += code.OperandType == OperandType.InlineNone ? 0
                        : code.OperandType == OperandType.ShortInlineBrTarget || code.OperandType == OperandType.ShortInlineI || code.OperandType == OperandType.ShortInlineVar ? 1
                        : code.OperandType == OperandType.InlineVar ? 2
                        : code.OperandType == OperandType.InlineI8 || code.OperandType == OperandType.InlineR ? 8
                        : code.OperandType == OperandType.InlineSwitch ? 4 + 4 * BitConverter.ToInt32(il, i) : 4;
                }
            }
            return false;
        }

        private static string Attach(XElement element)
        {
            return element.Attributes().Where(a => a.Name.LocalName == "Message.Attach").Select(a => a.Value).FirstOrDefault() ?? string.Empty;
        }

        /// <summary>The view model's methods the view runs: each Message.Attach action, and each named button's name (the convention).</summary>
        private static IEnumerable<string> Actions(XDocument view)
        {
            return view.Descendants().SelectMany(e => Attach(e).Split(new[] { "[Action " }, StringSplitOptions.None).Skip(1).Select(a => a.Split('(', ']')[0].Trim()))
                .Concat(view.Descendants().Where(e => e.Name.LocalName.EndsWith("Button") || e.Name.LocalName == "MenuItem").Select(e => (string)e.Attribute(X + "Name")).Where(n => n != null));
        }

        [Fact]
        public void EveryListWhoseActionsReadThePickedRowKeepsItInStep()
        {
            var broken = new List<string>();
            foreach (var view in Views())
            {
                var grids = view.Key.Descendants().Where(e => (string)e.Attribute("ItemsSource") == "{Binding InfoCollectionView}").ToList();
                if (grids.Count == 0) continue;
                var actions = Actions(view.Key).Distinct().ToList();
                if (Reaches(view.Value, actions, "GetCurrentInfo") && !grids.Any(g => (string)g.Attribute("IsSynchronizedWithCurrentItem") == "True"))
                    broken.Add(view.Value + ": GetCurrentInfo without IsSynchronizedWithCurrentItem");
                if (Reaches(view.Value, actions, "GetCurrentInfos") && !grids.Any(g => Attach(g).Contains("[Action DataGridLoaded($source)]")))
                    broken.Add(view.Value + ": GetCurrentInfos without DataGridLoaded");
                // Where the view model reads a row (a Read of its own), a double-click on a row opens it (or, in a picker, picks it).
                var chain = Chain(view.Value);
                if (Find(chain, 0, "Read", 0).Any(m => chain.IndexOf(Name(m.Key.GetMetadataReader(), m.Value.GetDeclaringType())) < chain.IndexOf("Quabevo.Core.ViewModelComponent.ListManagerViewModel`1"))
                    && !grids.Any(g => Attach(g).Contains("[Event MouseDoubleClick]")))
                    broken.Add(view.Value + ": Read without a double-click");
            }
            Assert.True(broken.Count == 0, string.Join("\n", broken));
        }

        [Fact]
        public void EveryPickerShowsTheListItPicksFrom()
        {
            // A list picker (a read-only list named ...Selection...ListManager: its ConfirmSelected hands the picked row to
            // the caller's SelectedAction) whose view lists nothing leaves the caller waiting for a row it never gets.
            // The category and address pickers list other collections of their own.
            var broken = Views().Where(v => v.Value.Contains("SelectionListManager") && Chain(v.Value).Contains("Quabevo.Core.ViewModelComponent.ViewModels.ReadOnlyListManagerViewModel`1"))
                .Where(v => !v.Key.Descendants().Any(e => (string)e.Attribute("ItemsSource") == "{Binding InfoCollectionView}"))
                .Select(v => v.Value).ToList();
            Assert.True(broken.Count == 0, string.Join("\n", broken));
        }

        [Fact]
        public void EveryPagedListShowingItsRowsHasThePager()
        {
            // A list that loads a page at a time (CountOfPrePage) and declares First/Previous/Next/LastPageHandle shows
            // the other pages only through buttons named after them.
            var pager = new[] { "FirstPageHandle", "PreviousPageHandle", "NextPageHandle", "LastPageHandle" };
            var broken = Views().Where(v => v.Key.Descendants().Any(e => (string)e.Attribute("ItemsSource") == "{Binding InfoCollectionView}")
                    && pager.All(p => Find(Chain(v.Value), 0, p, 0).Any()))
                .Where(v => pager.Except(Actions(v.Key)).Any() || !v.Key.Descendants().Any(e => (string)e.Attribute("Text") == "{Binding PageCount}"))
                .Select(v => v.Value).ToList();
            Assert.True(broken.Count == 0, string.Join("\n", broken));
        }

        [Fact]
        public void EveryGridColumnShowsAValue()
        {
            // A grid column with neither a binding nor a cell template stays blank, and a grid that generates no columns and
            // declares none shows no lines. (045's ProductSelectionListManagerViewModel is registered nowhere: no screen
            // shows that view, whose 上次进货日期/最小采购量 columns name no property of ProdInfo.)
            var broken = new List<string>();
            foreach (var view in Views().Where(v => v.Value != "Quabevo.View.Product.ViewModels.ProductSelectionListManagerViewModel"))
                foreach (var grid in view.Key.Descendants().Where(e => e.Name.LocalName == "DataGrid"))
                {
                    var columns = grid.Elements().Where(e => e.Name.LocalName == "DataGrid.Columns").Elements().ToList();
                    if ((string)grid.Attribute("AutoGenerateColumns") == "False" && columns.Count == 0) broken.Add(view.Value + ": a grid without columns");
                    broken.AddRange(columns.Where(c => c.Attribute("Binding") == null && !c.Elements().Any(e => e.Name.LocalName.EndsWith(".CellTemplate")))
                        .Select(c => view.Value + ": " + ((string)c.Attribute(X + "Name") ?? (string)c.Attribute("Header"))));
                }
            Assert.True(broken.Count == 0, string.Join("\n", broken));
        }

        [Fact]
        public void EveryContainerTreeHasTheNodesItsViewModelFilters()
        {
            // A container's tree hands its (or its list's) FilterSelectedItemChanged the picked node's SelectMark; a tree with
            // no nodes (and no ItemsSource) leaves the container's lists and new-bill screens unreachable.
            var broken = Views().SelectMany(v => v.Key.Descendants().Where(e => e.Name.LocalName == "TreeViewEx" && e.Attribute("ItemsSource") == null
                    && Attach(e).Contains("[Action FilterSelectedItemChanged(")
                    && !e.Descendants().Any(n => n.Name.LocalName == "TreeViewItemEx" && n.Attribute("SelectMark") != null))
                .Select(e => v.Value)).ToList();
            Assert.True(broken.Count == 0, string.Join("\n", broken));
        }

        [Fact]
        public void EveryDialogWhoseActionsShowAMessageHoldsTheMessagePanel()
        {
            // A dialog (a Window view) has no container to lend its panel: ScreenViewModel.MessagePopUpPanel (where no view
            // model puts another in its place) is the view's PopUpPanelControl named MessagePopup, found when the view loads.
            var broken = Views().Where(v => v.Key.Root.Name.LocalName == "Window" && Reaches(v.Value, Actions(v.Key).Distinct().ToList(), "get_MessagePopUpPanel"))
                .Where(v => Find(Chain(v.Value), 0, "get_MessagePopUpPanel", 0).All(m => Name(m.Key.GetMetadataReader(), m.Value.GetDeclaringType()) == "Quabevo.Core.ViewModelComponent.ViewModels.ScreenViewModel"))
                .Where(v => !v.Key.Descendants().Any(e => e.Name.LocalName == "PopUpPanelControl" && (string)e.Attribute(X + "Name") == "MessagePopup"))
                .Select(v => v.Value).ToList();
            Assert.True(broken.Count == 0, string.Join("\n", broken));
        }

        [Fact]
        public void EveryMultiPickerFillsTheRowsItsConfirmHandsOn()
        {
            // A multi-pick list whose ConfirmSelected is the base's hands on GetSelectedInfos (SelectedInfos): unless the
            // view runs an action that fills them (a tick per row) and ConfirmSelected itself, the caller gets nothing.
            const string multi = "Quabevo.Core.ViewModelComponent.ViewModels.ReadOnlyMultiSelectionViewModel`1";
            var broken = Views().Where(v => v.Key.Descendants().Any(e => (string)e.Attribute("ItemsSource") == "{Binding InfoCollectionView}"))
                .Where(v => Find(Chain(v.Value), 0, "ConfirmSelected", 0).Concat(Find(Chain(v.Value), 0, "GetSelectedInfos", 0))
                    .Select(m => Name(m.Key.GetMetadataReader(), m.Value.GetDeclaringType())).SequenceEqual(new[] { multi, "Quabevo.Core.ViewModelComponent.ViewModels.ReadOnlyListManagerViewModel`1" }))
                .Where(v => !Actions(v.Key).Contains("ConfirmSelected")
                    || !Reaches(v.Value, Actions(v.Key).Except(new[] { "ConfirmSelected", "DoubleConfirmSelected", "Cancel" }).Distinct().ToList(), "get_SelectedInfos"))
                .Select(v => v.Value).ToList();
            Assert.True(broken.Count == 0, string.Join("\n", broken));
        }

        [Fact]
        public void NoListHandsItselfAsTheRowItsActionTakes()
        {
            // $dataContext on a grid or list (outside a row template, with no DataContext of its own) is the view model, not a
            // row: an action taking the row (Select(info)) then gets null and throws; the picked row is <grid>.SelectedItem.
            var broken = Views().SelectMany(v => v.Key.Descendants().Where(e => e.Name.LocalName.EndsWith("DataGrid") || e.Name.LocalName.EndsWith("ListBox"))
                    .Where(e => Attach(e).Contains("$dataContext") && !e.AncestorsAndSelf().Any(a => a.Attribute("DataContext") != null || a.Name.LocalName.EndsWith("Template")))
                    .Select(e => v.Value + ": " + Attach(e))).ToList();
            Assert.True(broken.Count == 0, string.Join("\n", broken));
        }

        [Fact]
        public void ASupplierPickerFedTheCachedSupplierList_ListsThemAndHandsOnThePickedOne()
        {
            // As 008's InitSupplierChildView feeds it (so do the inquiry's, 发送记录's and the publish screen's pickers): the
            // cached List of suppliers, the bill's filter (none), the callback, a sort. ClassFactory, which gives 008 the
            // picker, resolves nothing under Mono.
            var suppliers = new List<Quabevo.Data.Entity.SupplierInfo>
            {
                new Quabevo.Data.Entity.SupplierInfo { SupplierNo = "GYS-1", SupplierName = "Bolts" },
                new Quabevo.Data.Entity.SupplierInfo { SupplierNo = "GYS-2", SupplierName = "Nuts" },
            };
            var picker = (Quabevo.Core.ViewModelComponent.ViewModels.ReadOnlyListManagerViewModel<Quabevo.Data.Entity.SupplierInfo>)Activator.CreateInstance(
                typeof(Quabevo.View.Base.ViewLoader).Assembly.GetType("Quabevo.View.Supplier.ViewModels.SupplierInfoSelectionListManagerViewModel", true), new object[2]);
            object picked = null;
            picker.InitInfoCollectionView(() => suppliers, (Func<object, bool>)null, x => picked = x,
                Tuple.Create("SupplierNo", System.ComponentModel.ListSortDirection.Descending));

            // The view the grid lists (read without WindowsBase, which this project does not reference).
            dynamic view = picker.GetType().GetProperty("InfoCollectionView").GetValue(picker, null);
            Assert.Equal(new[] { "Bolts", "Nuts" }, ((System.Collections.IEnumerable)view).Cast<Quabevo.Data.Entity.SupplierInfo>().Select(x => x.SupplierName).OrderBy(x => x));
            // The grid keeps the clicked row current (IsSynchronizedWithCurrentItem); 确定 hands it on.
            view.MoveCurrentTo(suppliers[0]);
            picker.ConfirmSelected();
            Assert.Same(suppliers[0], picked);

            // A picker handed no list, only its callback (the category detail's 选择上级类目), opens without one.
            picker.InitInfoCollectionView(() => null, x => picked = x, null);
        }

        /// <summary>A product service over a store with no products (GetRowCount 0): ListDataFactory serves its cached list.</summary>
        private sealed class NoProducts : Castle.DynamicProxy.IInterceptor
        {
            public void Intercept(Castle.DynamicProxy.IInvocation invocation)
            {
                invocation.ReturnValue = 0;
            }
        }

        [Fact]
        public void AReceiptWithAProduct_ListsTheDeliveryAddressesInItsAddressPicker()
        {
            // 送货地址 (008's OpenDeliveryAddressChildView) feeds the address picker (045's, as ViewLoader registers it) the
            // stored addresses, its callback, a sort, and the screen's FuncSupFilter where it calls it: the receipt's keeps the
            // suppliers of its products (ListDataFactory's cached list). ClassFactory, which gives 008 the picker and the
            // addresses, resolves nothing under Mono, so the picker is fed here as the built code feeds it.
            const string receipt = "Quabevo.View.ReceiverBill.ViewModels.ReceiverBillDetailViewModel";
            var screen = (Quabevo.Module.Bill.Base.BillDetailViewModel<Quabevo.Data.Entity.ReceiverBillInfo>)Activator.CreateInstance(
                typeof(Quabevo.View.Base.ViewLoader).Assembly.GetType(receipt, true), new object[4]);
            // As ReceiptDifferenceTests puts the bill (the receipt's CurrentInfo setter subscribes through WPF's weak events).
            screen.GetType().GetField("_currentInfo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(screen, new Quabevo.Data.Entity.ReceiverBillInfo
            {
                UIProdInfos = new System.Collections.ObjectModel.ObservableCollection<Quabevo.Data.Entity.ProdInfoOfReceiverBillInfo> { new Quabevo.Data.Entity.ProdInfoOfReceiverBillInfo { ProdNo = "P1" } },
            });
            var products = new Quabevo.Data.Service.ListDataFactory(new Castle.DynamicProxy.ProxyGenerator()
                .CreateInterfaceProxyWithoutTarget<Quabevo.Data.Service.IProdInfoService>(new NoProducts()), null, null, null)
            {
                ProsInfos = new List<Quabevo.Data.Entity.ProdInfo> { new Quabevo.Data.Entity.ProdInfo { ProdNo = "P1", SupplierNos = "GYS-1" } },
            };
            var instance = typeof(Quabevo.Data.Service.ListDataFactory).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
            instance.SetValue(null, products);
            try
            {
                var addresses = new List<Quabevo.Data.Entity.DeliveryAddress>
                {
                    new Quabevo.Data.Entity.DeliveryAddress { ReceiverAddress = "1 Dock Road", UpdatedTime = new DateTime(2024, 3, 1) },
                    new Quabevo.Data.Entity.DeliveryAddress { ReceiverAddress = "2 Mill Lane", UpdatedTime = new DateTime(2024, 3, 2) },
                };
                var picker = (Quabevo.Core.ViewModelComponent.ViewModels.ReadOnlyListManagerViewModel<Quabevo.Data.Entity.DeliveryAddress>)Activator.CreateInstance(
                    typeof(Quabevo.View.Base.ViewLoader).Assembly.GetType("Quabevo.View.Infrastructure.ViewModels.DeliveryAddressSelectionListManagerViewModel", true));
                picker.InitInfoCollectionView(() => addresses, Reaches(receipt, new[] { "OpenDeliveryAddressChildView" }, "FuncSupFilter") ? screen.FuncSupFilter() : null,
                    x => { }, Tuple.Create("UpdatedTime", System.ComponentModel.ListSortDirection.Descending));

                dynamic view = picker.GetType().GetProperty("InfoCollectionView").GetValue(picker, null);
                Assert.Equal(new[] { "2 Mill Lane", "1 Dock Road" }, ((System.Collections.IEnumerable)view).Cast<Quabevo.Data.Entity.DeliveryAddress>().Select(x => x.ReceiverAddress));
            }
            finally
            {
                instance.SetValue(null, null);
            }
        }

        /// <summary>Whether the view model's parameterless method of that name casts to the given type of 045 (isinst/castclass).</summary>
        private static bool Casts(string model, string name, string type)
        {
            var method = Find(Chain(model), 0, name, 0).FirstOrDefault();
            if (method.Key == null || method.Value.RelativeVirtualAddress == 0 || !Types.ContainsKey(type)) return false;
            var token = BitConverter.GetBytes(MetadataTokens.GetToken(Types[type].Value));
            var il = method.Key.GetMethodBody(method.Value.RelativeVirtualAddress).GetILBytes();
            return Enumerable.Range(0, Math.Max(il.Length - 4, 0)).Any(i => (il[i] == 0x75 || il[i] == 0x74) && il.Skip(i + 1).Take(4).SequenceEqual(token));
        }

        [Fact]
        public void EveryViewWhoseChildSlidesInGivesItsActiveItemTheTransform()
        {
            // A view model whose ChangeActiveItem slides the child in (BeginExpandAnimation/BeginCollapseAnimation over
            // ActiveItemControl, the ActiveItem of the view it casts to) animates RenderTransform.Children[0].X: without a
            // TransformGroup led by a TranslateTransform the storyboard throws as soon as Modify/Copy/New opens the child.
            var broken = Views().Where(v => Reaches(v.Value, new[] { "ChangeActiveItem" }, "get_ActiveItemControl")
                    && Casts(v.Value, "get_ActiveItemControl", (string)v.Key.Root.Attribute(X + "Class")))
                .Where(v => !v.Key.Descendants().Where(e => (string)e.Attribute(X + "Name") == "ActiveItem")
                    .Any(e => e.Elements().Any(r => r.Name.LocalName == "ContentControl.RenderTransform"
                        && r.Elements().Any(g => g.Name.LocalName == "TransformGroup" && g.Elements().Take(1).Any(t => t.Name.LocalName == "TranslateTransform")))))
                .Select(v => v.Value).ToList();
            Assert.True(broken.Count == 0, string.Join("\n", broken));
        }
    }
}
