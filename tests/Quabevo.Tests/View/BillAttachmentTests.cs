using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.InquiryAndQuotation;
using Quabevo.Data.Entity.Returned;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Base;
using Xunit;
using InquiryAttachment = Quabevo.Data.Entity.InquiryAndQuotation.AttachmentInfo;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// 008's bill screens as 045's bill kinds show and save them: the attachment list the screen edits, and the online
    /// inquiry's 查看/比价. ClassFactory resolves nothing under Mono, so a save stops after the steps that need none.
    /// </summary>
    public class BillAttachmentTests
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
