using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.InquiryAndQuotation;
using Quabevo.Data.Entity.Returned;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.Module.Bill.Base;
using Quabevo.Tests.Data;
using Quabevo.View.Base;
using Xunit;
using InquiryAttachment = Quabevo.Data.Entity.InquiryAndQuotation.AttachmentInfo;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// 008's bill screens as 045's bill kinds show and save them: the attachment list the screen edits, and the online
    /// inquiry's 查看/比价. ClassFactory resolves nothing under Mono, so a save stops after the steps that need none; stored
    /// bills are on the template databases.
    /// </summary>
    public class BillAttachmentTests : DataTest
    {
        private static BillDetailViewModel<T> Screen<T>(string name, T bill, params object[] services) where T : BillInfo
        {
            var detail = (BillDetailViewModel<T>)Activator.CreateInstance(typeof(ViewLoader).Assembly.GetType("Quabevo.View." + name, true), services);
            detail.CurrentInfo = bill;
            return detail;
        }

        /// <summary>Runs the screen's Save (保存) with one attachment added, as AddAttachment adds it; gives the attachment.</summary>
        private static AttachmentInfoOfBill SaveWithAnAttachment<T>(BillDetailViewModel<T> detail) where T : BillInfo
        {
            detail.CurrentInfo.BillNo = "T-" + Guid.NewGuid().ToString("N");
            var folder = string.Format("{0}\\{1}", UrlHelper.GetAttachmentPath(), detail.CurrentInfo.BillNo);
            // Already in the bill's attachment folder, so SaveAttachment copies nothing.
            var attachment = new AttachmentInfoOfBill { InfoName = "a.txt", InfoPath = folder + "\\a.txt" };
            detail.AttachmentInfos.Add(attachment);
            try
            {
                // The rest of the save (the company record, then the service) asks ClassFactory.
                Record.Exception(() => detail.Save());
            }
            finally
            {
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
            return attachment;
        }

        [Fact]
        public void AReturnAndARequisition_SaveTheAttachmentsOnScreenWithTheBill()
        {
            // Each Save first runs 008's SaveAttachment, which puts the screen's list on the bill its service then saves
            // (the bill's own AttachmentInfos, which the services read).
            var returned = ReturnedBillInfo.New();
            returned.UIProdInfos = new ObservableCollection<ProdInfoOfReturnedBillInfo> { new ProdInfoOfReturnedBillInfo { ProdNo = "P1", Quantity = 1 } };
            var attachment = SaveWithAnAttachment(Screen("ReturnedBill.ViewModels.ReturnedBillDetailViewModel", returned, null, null, null));
            Assert.Equal(new[] { attachment }, returned.AttachmentInfos);

            var requisition = PurchaseRequisitionBillInfo.New();
            attachment = SaveWithAnAttachment(Screen("PurchaseRequisitionBill.ViewModels.PurchaseRequisitionBillDetailViewModel", requisition, null, null, null, null, null, null));
            Assert.Equal(new[] { attachment }, requisition.AttachmentInfos);
        }

        [Fact]
        public void BillScreensOpenedToModifyOrRead_PutTheBillTheyLoadInCurrentInfo()
        {
            // 008's CurrentInfo fills AttachmentInfos, the list the screen shows, SaveAttachment puts on the bill and
            // 添加附件 adds to. Opening to modify or read can't run under Mono (008's LoadModifyInfo asks ClassFactory for
            // the container, the projects and addresses; the inquiry's and receipt's CurrentInfo subscribe through WPF's
            // weak events), so what 005's loads and the bill screens' loads (the mirrors of the stored bill the inquiry,
            // quote, requisition, invoice and payment screens edit; the read quote's) store is read from the built code.
            var field = new List<string>();
            foreach (var module in new[] { typeof(DetailViewModel<>).Module, typeof(ViewLoader).Module })
            {
                var types = ModuleDefinition.ReadModule(module.FullyQualifiedName).Types.Where(t => t.Name == "DetailViewModel`1" || IsBillScreen(t));
                foreach (var load in types.SelectMany(t => t.Methods.Concat(t.NestedTypes.SelectMany(n => n.Methods))).Where(m => m.HasBody
                    && new[] { "LoadModifyInfo", "LoadReadOnlyInfo", "LoadRelativeEntity", "NotifyCurrentChanged" }.Any(m.Name.Contains)))
                    if (load.Body.Instructions.Any(i => i.OpCode == OpCodes.Stfld && ((FieldReference)i.Operand).Name == "_currentInfo"))
                        field.Add(load.DeclaringType.Name + "." + load.Name);
            }
            Assert.Empty(field);
        }

        private static bool IsBillScreen(TypeDefinition type)
        {
            for (var t = type; t != null; t = t.BaseType == null || t.BaseType.Scope.Name.StartsWith("System") ? null : t.BaseType.Resolve())
                if (t.FullName == "Quabevo.Module.Bill.Base.BillDetailViewModel`1") return true;
            return false;
        }

        [Fact]
        public void AReadReturnAndAReadInvoice_ListTheAttachmentsFetchedForThem()
        {
            // 查看 runs InitRead: the list's view (ClassFactory), then Init in ReadOnly. The return's LoadRelativeEntity
            // fetches its attachments (the list's row has none); the invoice list's row has them once chosen
            // (ItemSelectChanaged).
            var photo = new AttachmentInfoOfBill { InfoName = "photo.jpg", InfoPath = "photo.jpg" };
            var returns = Get<IReturnedBillInfoService>();
            returns.Save(new ReturnedBillInfo { BillNo = "TH-1", SupplierInfo = Supplier, AttachmentInfos = new List<AttachmentInfoOfBill> { photo },
                ProdInfos = new List<ProdInfoOfReturnedBillInfo> { new ProdInfoOfReturnedBillInfo { ProdNo = "P1", Quantity = 1 } } });
            var returned = (BillDetailViewModel<ReturnedBillInfo>)Activator.CreateInstance(typeof(ViewLoader).Assembly.GetType("Quabevo.View.ReturnedBill.ViewModels.ReadReturnedBillDetailViewModel", true),
                returns, Get<ISupplierInfoService>(), Get<ICommonParamService>());
            returned.Init(returns.GetMirror(new ReturnedBillInfo { BillNo = "TH-1" }, false), null);
            Assert.Equal(new[] { "photo.jpg" }, returned.AttachmentInfos.Select(x => x.InfoName));

            var invoices = Get<IInvoiceService>();
            var stored = new InvoiceBillInfo { BillNo = "FP-1", SupplierInfo = Supplier, AttachmentInfos = new List<AttachmentInfoOfBill> { photo } };
            invoices.Save(stored);
            var invoice = (BillDetailViewModel<InvoiceBillInfo>)Activator.CreateInstance(typeof(ViewLoader).Assembly.GetType("Quabevo.View.Invoice.ViewModels.ReadInvoiceDetailViewModel", true),
                invoices, Get<IPurchaseOrderService>(), Get<IPaymentrecordInfoService>(), Get<ICommonParamService>());
            invoice.Init(invoices.GetMirror(stored, true), null);
            Assert.Equal(new[] { "photo.jpg" }, invoice.AttachmentInfos.Select(x => x.InfoName));
        }

        [Fact]
        public void AnOnlineInquiryShowsInItsScreens_AndTheQuotationListGivesTheCompareItsInquiry()
        {
            // 查看 (ReadInquiryDetailViewModel.LoadRelativeEntity) puts the fetched inquiry, which keeps attachments of its own
            // kind, in CurrentInfo.
            var inquiry = new InquiryInfo { InquiryId = 7, AttachmentInfos = new ObservableCollection<InquiryAttachment> { new InquiryAttachment { InfoName = "spec.pdf" } } };
            Assert.Same(inquiry, Screen("InquiryAndQuotation.ViewModels.ReadInquiryDetailViewModel", inquiry, new object[] { null }).CurrentInfo);

            // 比价 looks its inquiry up by the quotations' SuperiorInquiryId; the quotation list (the inquiry's OpenQuotations)
            // builds its rows on the UI thread, which Mono lacks, so what they carry is read from the built code.
            var view = ModuleDefinition.ReadModule(typeof(ViewLoader).Assembly.Location);
            var list = view.GetType("Quabevo.View.InquiryAndQuotation.ViewModels.QuotationListManagerViewModel");
            var built = list.Methods.Concat(list.NestedTypes.SelectMany(t => t.Methods)).Where(m => m.HasBody && (m.Name == "LoadQuotations" || m.Name.Contains("<LoadQuotations>")));
            Assert.Contains(built.SelectMany(m => m.Body.Instructions), i => i.OpCode == OpCodes.Callvirt && ((MethodReference)i.Operand).FullName.Contains("QuotationInfo::set_SuperiorInquiryId"));
        }
    }
}
