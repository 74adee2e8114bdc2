/*
 * Checks joins of the screens that only show up in the built View and Shell assemblies and in the
 * XAML sources, read with Mono.Cecil and LINQ to XML. One test checks that every member name
 * assigned through dynamic exists as a settable property. Another ties the view models that save
 * attachments, and those that open them, to the controls in their views. A third checks that each
 * listed action is run by a control of its view with an argument count its view model method
 * accepts. ViewOf and Attach are shared helpers for locating a view model's XAML and reading an
 * element's Message.Attach.
 */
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
        /// <summary>
        /// The test output folder, where the built assemblies are read from and the search for
        /// Quabevo.sln starts.
        /// </summary>
        private static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Every Quabevo assembly except the test assemblies is read, so a property defined in any
        /// of them counts.
        /// </summary>
        [Fact]
        public void EveryPropertyTheContainersSetThroughDynamic_ExistsOnSomeType()
        {
            // The receipt and payment containers' tree clicks set the list's SearchString and LeftFilterKey through
            // dynamic: a name no class defines throws RuntimeBinderException, and the list never shows.
            var resolver = new DefaultAssemblyResolver();
            // Lets Cecil resolve references between the Quabevo assemblies in the output folder.
            resolver.AddSearchDirectory(Dir);
            var modules = Directory.GetFiles(Dir, "Quabevo.*.dll").Concat(Directory.GetFiles(Dir, "Quabevo.*.exe"))
                .Where(f => !Path.GetFileName(f).StartsWith("Quabevo.Tests"))
                .Select(f => ModuleDefinition.ReadModule(f, new ReaderParameters { AssemblyResolver = resolver })).ToList();
            // Only names are kept, not their types: a name counts if any type in any module has a
            // settable property with it.
            var properties = modules.SelectMany(m => m.GetTypes()).SelectMany(t => t.Properties).Where(p => p.SetMethod != null).Select(p => p.Name).ToList();
            // A dynamic member assignment calls Binder.SetMember. The member name is found by
            // stepping back from that call to the nearest ldstr, and each entry is recorded as
            // "DeclaringType.Name".
            var set = modules.Where(m => m.Name == "Quabevo.View.dll" || m.Name == "Quabevo.Shell.exe")
                .SelectMany(m => m.GetTypes()).SelectMany(t => t.Methods).Where(m => m.HasBody)
                .SelectMany(m => m.Body.Instructions.Where(i => i.Operand is MethodReference && ((MethodReference)i.Operand).DeclaringType.Name == "Binder" && ((MethodReference)i.Operand).Name == "SetMember")
                    .Select(i => { var s = i.Previous; while (s.OpCode != OpCodes.Ldstr) s = s.Previous; return m.DeclaringType.Name + "." + s.Operand; }))
                .ToList();
            // Guards against a scan that finds nothing, which would make the next assertion pass
            // trivially.
            Assert.NotEmpty(set);
            // Strips the type name up to the first '.', so an entry ending in ".LeftFilterKey"
            // requires some type to have a settable LeftFilterKey property.
            Assert.Empty(set.Where(s => !properties.Contains(s.Substring(s.IndexOf('.') + 1))));
        }

        /// <summary>
        /// The XAML namespace, used for x:Name and x:Class.
        /// </summary>
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>The source XAML of the view the Caliburn convention finds for the 045 view model.</summary>
        private static XDocument ViewOf(string viewModel)
        {
            var dir = new DirectoryInfo(Dir);
            while (!File.Exists(Path.Combine(dir.FullName, "Quabevo.sln"))) dir = dir.Parent;
            var parts = viewModel.Split('.');
            var path = Path.Combine(dir.FullName, "Quabevo.View", "src", parts[2], "Views", parts[4].Substring(0, parts[4].Length - "Model".Length) + ".xaml");
            return File.Exists(path) ? XDocument.Load(path) : null;
        }

        /// <summary>
        /// Gives null when the element has no Message.Attach attribute, so callers can compare or
        /// default it.
        /// </summary>
        private static string Attach(XElement e)
        {
            return e.Attributes().Where(a => a.Name.LocalName == "Message.Attach").Select(a => a.Value).SingleOrDefault();
        }

        /// <summary>
        /// Two checks: view models whose Save stores attachments must let their views add and
        /// remove them, and read views listing attachments must open them.
        /// </summary>
        [Fact]
        public void EveryBillEditViewWhoseSaveStoresAttachments_AddsAndRemovesThem_AndEveryReadListOpensThem()
        {
            // The view models whose Save hands 008's AttachmentInfos on (SaveAttachment, or the list itself): their views run
            // 008's AddAttachment and RemoveAttachment(the row).
            var resolver = new DefaultAssemblyResolver();
            // Lets Cecil resolve base types in the other Quabevo assemblies.
            resolver.AddSearchDirectory(Dir);
            var module = ModuleDefinition.ReadModule(Path.Combine(Dir, "Quabevo.View.dll"), new ReaderParameters { AssemblyResolver = resolver });
            // Selects types with a Save that calls SaveAttachment or the AttachmentInfos getter
            // declared on BillDetailViewModel`1.
            var saving = module.GetTypes().Where(t => t.Methods.Any(m => m.Name == "Save" && m.HasBody && m.Body.Instructions.Any(i =>
                i.Operand is MethodReference && ((MethodReference)i.Operand).DeclaringType.Name == "BillDetailViewModel`1"
                && new[] { "SaveAttachment", "get_AttachmentInfos" }.Contains(((MethodReference)i.Operand).Name)))).Select(t => t.FullName).ToList();
            // The exact count means adding or removing such a screen fails this test until the
            // number is updated.
            Assert.Equal(8, saving.Count);
            foreach (var viewModel in saving)
            {
                var view = ViewOf(viewModel);
                // A Button whose x:Name is AddAttachment is bound to that method by Caliburn's
                // naming convention.
                Assert.True(view.Descendants().Any(e => e.Name.LocalName == "Button" && (string)e.Attribute(X + "Name") == "AddAttachment"), viewModel);
                // Single requires exactly one ItemsControl bound to AttachmentInfos in each view.
                var list = view.Descendants().Single(e => e.Name.LocalName == "ItemsControl" && (string)e.Attribute("ItemsSource") == "{Binding AttachmentInfos}");
                // Some element inside the list must run RemoveAttachment with its row when
                // clicked.
                Assert.Contains(list.Descendants(), e => Attach(e) == "[Event Click] = [Action RemoveAttachment($dataContext)]");
            }

            // Every read view whose view model has 008's OpenAttachment opens the attachment double-clicked in its list of
            // 008's AttachmentInfos (the online inquiry's read view lists the inquiry's own kind, which it does not take).
            var opened = 0;
            // The attachment type and its direct base are the two parameter types OpenAttachment
            // may take.
            var accepted = new[] { typeof(AttachmentInfoOfBill), typeof(AttachmentInfoOfBill).BaseType }.Select(t => t.FullName).ToList();
            // Nested types have an empty namespace and so are skipped.
            foreach (var type in module.GetTypes().Where(t => t.Namespace.EndsWith(".ViewModels") && t.Name.EndsWith("ViewModel")))
            {
                MethodDefinition open = null;
                // Walks up the base chain and stops at the first class that declares
                // OpenAttachment.
                for (var t = type; t != null && open == null; t = t.BaseType == null ? null : t.BaseType.Resolve())
                    open = t.Methods.FirstOrDefault(m => m.Name == "OpenAttachment");
                // Views are looked up only for view models that have OpenAttachment.
                var view = open == null ? null : ViewOf(type.FullName);
                var list = view == null ? null : view.Descendants().SingleOrDefault(e => (string)e.Attribute(X + "Name") == "lsbCoreAttachments");
                // Views with no lsbCoreAttachments list, or one bound to something other than
                // AttachmentInfos, are not counted.
                if (list == null || (string)list.Attribute("ItemsSource") != "{Binding AttachmentInfos}") continue;
                // The list must open the row pressed with the left button, passing both the event
                // args and the row.
                Assert.Contains(list.Descendants(), e => Attach(e) == "[Event MouseLeftButtonDown] = [Action OpenAttachment($eventArgs, $dataContext)]");
                // The second parameter, the row, must be one of the two accepted attachment types.
                Assert.Contains(open.Parameters[1].ParameterType.FullName, accepted);
                opened++;
            }
            // A lower bound, so new read views may be added without editing the number.
            Assert.True(opened >= 10);
        }

        /// <summary>
        /// Each key is a view's x:Class without "Quabevo.View."; each value lists the actions that
        /// view must run, separated by spaces.
        /// </summary>
        [Fact]
        public void TheActionsOfTheScreens_AreRunByAControlOfTheirView_WithTheArgumentsTheyTake()
        {
            // Each of these view-model actions is run by a named button or a Message.Attach of its view (keyed by the
            // view's class), with as many arguments as the method of its view model (as the view locator pairs them) or its bases takes.
            var actions = new Dictionary<string, string>
            {
                { "Authority.Views.ProdCombinationInfoListManagerView", "OpenPreferentialUrl Renewal SearchTextPopulating" },
                { "Contract.Views.ContractDetailView", "ReadSupplier RemoveProdInfos" },
                { "Contract.Views.ContractListManagerView", "Copy SelectAll" },
                { "Customer.Views.ContactRecordDetailView", "KeyDown" },
                { "Customer.Views.CustomerDetailView", "OpenCustomPropSelectionChildView RemoveAddress" },
                { "Customer.Views.CustomerListManagerView", "AssignChildAccount Export FilterInfos OnColumnDisplayIndexChanged SearchTextPopulating SelectCustomProp" },
                { "Customer.Views.CustomerMultiSelectionListManagerView", "ButtonDoubleClick SelectAll" },
                { "Customer.Views.CustomerSharedMultiSelectionListManagerView", "ButtonDoubleClick" },
                { "Customer.Views.CustomerSingleSelectionListManagerView", "ButtonDoubleClick" },
                { "Home.Views.AppLoginQrCodeView", "OpenSyncTip RefreshQrCode" },
                { "Home.Views.EvaluationDetailView", "LinkTelNo" },
                { "Home.Views.HomeView", "DisposeHomeAd IgnoreAll LoadHomeAd Logout OpenHomeAd OpenQrCodeWin OpenRecommendSupplierDetailView OpenRecommendSupplierListView OpenSubscribeSupplierEditView PauseRollAnimation ResumeRollAnimation" },
                { "Infrastructure.Views.ChildAccountDetailView", "KeyDown" },
                { "Infrastructure.Views.ChildAccountListManagerView", "OpenPreferentialUrl" },
                { "Infrastructure.Views.ChildAccountMultiSelectionListManagerView", "OpenAuthorityDetailView" },
                { "Infrastructure.Views.CommonParamListManagerView", "GetCommonParamTypeWhenRightButtonUp NewByRightButtonUp" },
                { "Infrastructure.Views.DeliveryAddressDetailView", "KeyDown" },
                { "Infrastructure.Views.EmployeeDetailView", "KeyDown" },
                { "Infrastructure.Views.OutOfVisitingFrequencyView", "KeyDown" },
                { "Infrastructure.Views.PrintTemplateVipView", "OpenPreferentialUrl Renewal SetMainAddress" },
                { "Infrastructure.Views.ProjectDetailView", "KeyDown" },
                { "Infrastructure.Views.StoreRoomInfoDetailView", "KeyDown" },
                { "Infrastructure.Views.StoreRoomInfoListManagerView", "OpenPreferentialUrl" },
                { "InquireBill.Views.InquireBillDetailView", "Checked OpenCategoryChildView OpenSupplierContactChildView ReadSupplier RemoveProdInfos" },
                { "InquireBill.Views.InquireBillPublishQuabevoDetailView", "OpenCoreCategorySelectionControlView OpenMultiSelectionSupplierChildView RemoveSupplier Split" },
                { "InquireBill.Views.InquireBillSelectionListManagerView", "CompareQuotaion" },
                { "InquireBill.Views.InquireBillSplitDetailView", "ProdChanged RemoveBill RemoveProd" },
                { "InquireBill.Views.ReadInquireBillDetailView", "ReadSupplier" },
                { "InquiryAndQuotation.Views.InquiryListManagerView", "OpenPage" },
                { "InquiryAndQuotation.Views.ReadInquiryDetailView", "OpenQuotations" },
                { "Invoice.Views.InvoiceDetailView", "ButtonIsEnabledWtihSupplier RemoveInfo ReplaceSupInfo" },
                { "Invoice.Views.InvoiceListManagerView", "FilterInfos InitInvoiceTypes ShowOrderInfo" },
                { "Invoice.Views.ReadInvoiceDetailView", "Pay ReadSupplier" },
                { "Login.Views.IdentityCodeView", "KeyDown" },
                { "Paymentrecord.Views.PaymentrecordDetailView", "ButtonIsEnabledWtihSupplier CopyInvoiceMultiSelectionChildView CopyInvoiceSelectionChildView RemoveInfo ReplaceSupInfo" },
                { "Paymentrecord.Views.PaymentrecordListManagerView", "ShowOrderInfo" },
                { "Paymentrecord.Views.ReadPaymentrecordDetailView", "GetSupplierPayInfo ReadSupplier" },
                { "Product.Views.ProductDetailView", "OpenProdOfStoreRoom" },
                { "Product.Views.ProductMultiSelectionListManagerView", "Modify Navigate" },
                { "Product.Views.ProductSingleSelectionListManagerView", "Modify Navigate" },
                { "Product.Views.RecycleProductListManagerView", "Modify" },
                { "PurchaseOrder.Views.BatchEnterWarehouseListManagerView", "UpdateSource Validate" },
                { "PurchaseOrder.Views.BatchPurchaseInvoiceListManagerView", "UpdateSource Validate" },
                { "PurchaseOrder.Views.BatchPurchasePayListManagerView", "UpdateSource Validate" },
                { "PurchaseOrder.Views.PurchaseInvoiceBillDetailView", "KeyDown" },
                { "PurchaseOrder.Views.PurchaseOrderBillListManagerView", "ChildWindowKeyDown FilterInfos OpenHelp OpenPayAndInvoiceReport OpenPurchaseAggregateReport SearchProdTextPopulating SearchTextPopulating SelectCustomProp" },
                { "PurchaseOrder.Views.PurchasePaymentBillDetailView", "KeyDown" },
                { "PurchaseOrder.Views.ReadPurchaseOrderBillDetailView", "NewInvoice NewPayment OpenOperateHelp SendEmailToSupplier SendMessage" },
                { "PurchaseRequisitionBill.Views.PurchaseRequisitionBillDetailView", "CloseWarehouseInfoPanel LoadEmployeeList OpenEmployeeChildView RegisterDropDownClosed RemoveProdInfos ShowWarehouseInfo" },
                { "QuoteBill.Views.QuoteBillDetailView", "ReadInquireBill ReadSupplier" },
                { "QuoteBill.Views.ReadQuoteBillDetailView", "ReadSupplier" },
                { "ReceiverBill.Views.ContainerReceiverBillManagerView", "NewButtonPreHandle" },
                { "ReceiverBill.Views.ReadReceiverBillDetailView", "EnterWarehouse ReadSupplier Return" },
                { "ReceiverBill.Views.ReceiverBillDetailView", "RemoveProdInfos" },
                { "ReturnedBill.Views.ReadReturnedBillDetailView", "ReadSupplier" },
                { "ReturnedBill.Views.ReturnedBillDetailView", "RemoveProdInfos" },
                { "SaleOrderBill.ViewModels.BatchSaleInvoiceListManagerView", "UpdateSource Validate" },
                { "SaleOrderBill.ViewModels.SaleInvoiceBillDetailView", "KeyDown" },
                { "SaleOrderBill.Views.BatchOutWarehouseListManagerView", "CloseWarehouseInfoPanel RegisterDropDownClosed ShowWarehouseInfo UpdateSource Validate" },
                { "SaleOrderBill.Views.BatchSalePayListManagerView", "UpdateSource Validate" },
                { "SaleOrderBill.Views.CancelReceiveOrderCauseView", "KeyDown" },
                { "SaleOrderBill.Views.ReadSaleOrderBillDetailView", "CancelOrder OpenOperateHelp OpenOrderLog ReceiveOrder SendMessage" },
                { "SaleOrderBill.Views.SaleOrderBillListManagerView", "ChildWindowKeyDown FilterInfos OpenHelp OpenInquire OpenPayAndInvoiceReport OpenSaleAggregateReport SearchProdTextPopulating SearchTextPopulating SelectCustomProp" },
                { "SaleOrderBill.Views.SaleOrderBillMultiSelectionListManagerView", "ButtonDoubleClick SelectAll" },
                { "SaleOrderBill.Views.SaleOrderBillSingleSelectionListManagerView", "ButtonDoubleClick" },
                { "SaleOrderBill.Views.SalePaymentBillDetailView", "KeyDown" },
                { "Supplier.Views.AvailableSupplierListManagerView", "OpenSupplierResource" },
                { "Supplier.Views.RecycleSupplierListManagerView", "ItemSelectChanaged Modify" },
                { "Supplier.Views.SupplierInfoMultiSelectionListManagerView", "OnKeyDown" },
                { "Supplier.Views.SupplierInfoSelectionListManagerView", "OnKeyDown" },
                { "Supplier.Views.SupplierMultiSelectionListManagerView", "ButtonDoubleClick" },
                { "Supplier.Views.SupplierSingleSelectionListManagerView", "ButtonDoubleClick" },
                { "SupplierResource.Views.SubscribeSupplierDetailView", "LoadBusinessModes Validate" },
                { "SupplierResource.Views.WebInteractionView", "RefreshWebBrowser" },
                { "WarehouseBill.Views.AllocateBillDetailView", "NewStoreRoom" },
                { "WarehouseBill.Views.AllocateBillListManagerView", "FilterInfos Modify OpenHelp SearchTextPopulating" },
                { "WarehouseBill.Views.CheckWarehouseBillDetailView", "DisableValidateActualQuantity EnableValidateActualQuantity PreviewChangeStoreRoom" },
                { "WarehouseBill.Views.CheckWarehouseBillListManagerView", "FilterInfos OpenHelp SearchTextPopulating" },
                { "WarehouseBill.Views.EnterWarehouseBillListManagerView", "FilterInfos SearchProdTextPopulating SearchTextPopulating" },
                { "WarehouseBill.Views.OutWarehouseBillListManagerView", "FilterInfos SearchProdTextPopulating SearchTextPopulating" },
                { "WarehouseBill.Views.WarehouseInfoListManagerView", "OpenProductSelectionChildView" },
            };
            // Reads the View assembly again here, with a resolver that can follow base types into
            // other Quabevo assemblies.
            var resolver = new DefaultAssemblyResolver();
            resolver.AddSearchDirectory(Dir);
            var module = ModuleDefinition.ReadModule(Path.Combine(Dir, "Quabevo.View.dll"), new ReaderParameters { AssemblyResolver = resolver });
            var dir = new DirectoryInfo(Dir);
            while (!File.Exists(Path.Combine(dir.FullName, "Quabevo.sln"))) dir = dir.Parent;
            // Indexes every XAML with an x:Class by the class name minus "Quabevo.View.";
            // ToDictionary throws if two files share a class.
            var views = Directory.GetFiles(Path.Combine(dir.FullName, "Quabevo.View", "src"), "*.xaml", SearchOption.AllDirectories).Select(f => XDocument.Load(f))
                .Where(x => x.Root.Attribute(X + "Class") != null).ToDictionary(x => ((string)x.Root.Attribute(X + "Class")).Substring("Quabevo.View.".Length));
            // Every gap is collected so that one run reports them all.
            var missing = new List<string>();
            foreach (var entry in actions)
            {
                // Throws if a listed view has no XAML file with that x:Class.
                var view = views[entry.Key];
                // Turns each [Action Name(args)] into its name and count of non-blank arguments,
                // so "[Action OpenAttachment($eventArgs, $dataContext)]" gives 2 and "[Action
                // Copy]" gives 0. Every Button and MenuItem also counts as running the method
                // named by its x:Name with no arguments.
                var run = view.Descendants().SelectMany(e => Regex.Matches(Attach(e) ?? "", @"\[Action\s+(\w+)(?:\(([^)]*)\))?\]").Cast<Match>()
                        .Select(m => Tuple.Create(m.Groups[1].Value, m.Groups[2].Value.Split(',').Count(a => a.Trim().Length > 0))))
                    .Concat(view.Descendants().Where(e => e.Name.LocalName == "Button" || e.Name.LocalName == "MenuItem").Select(e => Tuple.Create((string)e.Attribute(X + "Name"), 0))).ToList();
                // Looks first in the matching ViewModels namespace, then beside the view in the
                // key's own namespace.
                var model = module.GetType("Quabevo.View." + entry.Key.Replace(".Views.", ".ViewModels.") + "Model") ?? module.GetType("Quabevo.View." + entry.Key + "Model");
                var methods = new List<MethodDefinition>();
                // Collects public methods from the view model and all its bases; if no view model
                // is found, the list stays empty and every action of the view is reported.
                for (var t = model; t != null; t = t.BaseType == null ? null : t.BaseType.Resolve())
                    methods.AddRange(t.Methods.Where(m => m.IsPublic));
                // An action passes when a control runs it with n arguments and a public method of
                // that name takes at least n parameters, all beyond n being optional. For example,
                // a method Foo(a, b = null) passes for n = 1 but not for n = 3.
                foreach (var action in entry.Value.Split(' '))
                    if (!run.Any(r => r.Item1 == action && methods.Any(m => m.Name == action && m.Parameters.Count >= r.Item2 && m.Parameters.Skip(r.Item2).All(a => a.IsOptional))))
                        missing.Add(entry.Key + "." + action);
            }
            // The message lists each missing "View.Action" on its own line.
            Assert.True(missing.Count == 0, string.Join("\n", missing));
        }
    }
}
