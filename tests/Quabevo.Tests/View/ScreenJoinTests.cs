using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Quabevo.Data.Entity;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// Joins of the 045 screens that only their built code shows (WPF does not load under Mono).
    /// </summary>
    public class ScreenJoinTests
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

        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>The source XAML of the view the Caliburn convention finds for the 045 view model.</summary>
        private static XDocument ViewOf(string viewModel)
        {
            var dir = new DirectoryInfo(Dir);
            while (!File.Exists(Path.Combine(dir.FullName, "Quabevo.sln"))) dir = dir.Parent;
            var parts = viewModel.Split('.');
            var path = Path.Combine(dir.FullName, "045_QuabevoView", "src", parts[2], "Views", parts[4].Substring(0, parts[4].Length - "Model".Length) + ".xaml");
            return File.Exists(path) ? XDocument.Load(path) : null;
        }

        private static string Attach(XElement e)
        {
            return e.Attributes().Where(a => a.Name.LocalName == "Message.Attach").Select(a => a.Value).SingleOrDefault();
        }

        [Fact]
        public void EveryBillEditViewWhoseSaveStoresAttachments_AddsAndRemovesThem_AndEveryReadListOpensThem()
        {
            // The view models whose Save hands 008's AttachmentInfos on (SaveAttachment, or the list itself): their views run
            // 008's AddAttachment and RemoveAttachment(the row).
            var resolver = new DefaultAssemblyResolver();
            resolver.AddSearchDirectory(Dir);
            var module = ModuleDefinition.ReadModule(Path.Combine(Dir, "Quabevo.View.dll"), new ReaderParameters { AssemblyResolver = resolver });
            var saving = module.GetTypes().Where(t => t.Methods.Any(m => m.Name == "Save" && m.HasBody && m.Body.Instructions.Any(i =>
                i.Operand is MethodReference && ((MethodReference)i.Operand).DeclaringType.Name == "BillDetailViewModel`1"
                && new[] { "SaveAttachment", "get_AttachmentInfos" }.Contains(((MethodReference)i.Operand).Name)))).Select(t => t.FullName).ToList();
            Assert.Equal(8, saving.Count);
            foreach (var viewModel in saving)
            {
                var view = ViewOf(viewModel);
                Assert.True(view.Descendants().Any(e => e.Name.LocalName == "Button" && (string)e.Attribute(X + "Name") == "AddAttachment"), viewModel);
                var list = view.Descendants().Single(e => e.Name.LocalName == "ItemsControl" && (string)e.Attribute("ItemsSource") == "{Binding AttachmentInfos}");
                Assert.Contains(list.Descendants(), e => Attach(e) == "[Event Click] = [Action RemoveAttachment($dataContext)]");
            }

            // Every read view whose view model has 008's OpenAttachment opens the attachment double-clicked in its list of
            // 008's AttachmentInfos (the online inquiry's read view lists the inquiry's own kind, which it does not take).
            var opened = 0;
            var accepted = new[] { typeof(AttachmentInfoOfBill), typeof(AttachmentInfoOfBill).BaseType }.Select(t => t.FullName).ToList();
            foreach (var type in module.GetTypes().Where(t => t.Namespace.EndsWith(".ViewModels") && t.Name.EndsWith("ViewModel")))
            {
                MethodDefinition open = null;
                for (var t = type; t != null && open == null; t = t.BaseType == null ? null : t.BaseType.Resolve())
                    open = t.Methods.FirstOrDefault(m => m.Name == "OpenAttachment");
                var view = open == null ? null : ViewOf(type.FullName);
                var list = view == null ? null : view.Descendants().SingleOrDefault(e => (string)e.Attribute(X + "Name") == "lsbCoreAttachments");
                if (list == null || (string)list.Attribute("ItemsSource") != "{Binding AttachmentInfos}") continue;
                Assert.Contains(list.Descendants(), e => Attach(e) == "[Event MouseLeftButtonDown] = [Action OpenAttachment($eventArgs, $dataContext)]");
                Assert.Contains(open.Parameters[1].ParameterType.FullName, accepted);
                opened++;
            }
            Assert.True(opened >= 10);
        }

        [Fact]
        public void TheSaleOrderAndStockActions_AreRunByAControlOfTheirView_WithAllTheirArguments()
        {
            // Actions of first-commit view models that the views written for them reached by no control: each is run by a
            // named button or a Message.Attach of its view, handed as many arguments as the method takes.
            var actions = new Dictionary<string, string[]>
            {
                { "SaleOrderBill.ViewModels.ReadSaleOrderBillDetailViewModel", new[] { "SendMessage", "ReceiveOrder", "CancelOrder", "OpenOrderLog", "OpenOperateHelp" } },
                { "WarehouseBill.ViewModels.CheckWarehouseBillDetailViewModel", new[] { "PreviewChangeStoreRoom", "EnableValidateActualQuantity", "DisableValidateActualQuantity" } },
                { "SaleOrderBill.ViewModels.SaleOrderBillListManagerViewModel", new[] { "OpenInquire", "OpenPayAndInvoiceReport", "OpenSaleAggregateReport", "OpenHelp", "SearchTextPopulating", "SearchProdTextPopulating" } },
                { "SaleOrderBill.ViewModels.BatchOutWarehouseListManagerViewModel", new[] { "ShowWarehouseInfo", "CloseWarehouseInfoPanel", "RegisterDropDownClosed" } },
                { "PurchaseOrder.ViewModels.ReadPurchaseOrderBillDetailViewModel", new[] { "SendMessage", "OpenOperateHelp" } },
                { "PurchaseOrder.ViewModels.PurchaseOrderBillListManagerViewModel", new[] { "OpenHelp", "OpenPurchaseAggregateReport", "OpenPayAndInvoiceReport", "SearchTextPopulating", "SearchProdTextPopulating" } },
                { "PurchaseRequisitionBill.ViewModels.PurchaseRequisitionBillDetailViewModel", new[] { "ShowWarehouseInfo", "CloseWarehouseInfoPanel", "RegisterDropDownClosed" } },
            };
            var resolver = new DefaultAssemblyResolver();
            resolver.AddSearchDirectory(Dir);
            var module = ModuleDefinition.ReadModule(Path.Combine(Dir, "Quabevo.View.dll"), new ReaderParameters { AssemblyResolver = resolver });
            var missing = new List<string>();
            foreach (var entry in actions)
            {
                var view = ViewOf("Quabevo.View." + entry.Key);
                var run = view.Descendants().SelectMany(e => Regex.Matches(Attach(e) ?? "", @"\[Action\s+(\w+)(?:\(([^)]*)\))?\]").Cast<Match>()
                        .Select(m => m.Groups[1].Value + "/" + m.Groups[2].Value.Split(',').Count(a => a.Trim().Length > 0)))
                    .Concat(view.Descendants().Where(e => e.Name.LocalName == "Button" || e.Name.LocalName == "MenuItem").Select(e => (string)e.Attribute(X + "Name") + "/0")).ToList();
                foreach (var action in entry.Value)
                {
                    MethodDefinition method = null;
                    for (var t = module.GetType("Quabevo.View." + entry.Key); t != null && method == null; t = t.BaseType == null ? null : t.BaseType.Resolve())
                        method = t.Methods.FirstOrDefault(m => m.Name == action && m.IsPublic);
                    if (method == null || !run.Contains(action + "/" + method.Parameters.Count)) missing.Add(entry.Key + "." + action);
                }
            }
            Assert.True(missing.Count == 0, string.Join("\n", missing));
        }
    }
}
