/*
 * Shows a stored quotation bill read-only and routes the user from it to the modify, copy,
 * purchase order and supplier screens through ViewManager. Whether the bill counts as already
 * ordered is decided by its SubordinateInfos list; that choice drives CanModify, HeaderImage and
 * the block in Modify. Ordering and reading the supplier first pass ReadSupplierCheck, which can
 * offer to register the supplier and then stops the action. ExportToExcel fills the first sheet of
 * a workbook template: header fields from the inquiry, one row per product from zero-based row 15,
 * and a footer placed relative to the end of the product table. All members read and write the
 * base class's _currentInfo/CurrentInfo, and UpdateReference also saves through _repository.
 */
using System.Linq;
using System.Windows;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Module.Interface.Supplier.ViewModels;
using NPOI.HSSF.Util;
using NPOI.HPSF;
using Quabevo.Core.Common;

using System;
using System.Collections.Generic;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Module.Interface.QuoteBill.ViewModels;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.Module.Interface.QuoteBill.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Domain.Modules.Suppliers;
using NPOI.SS.UserModel;
using Quabevo.Core.Infrastructure.Helpers;

namespace Quabevo.Module.QuoteBill.ViewModels {
    /// <summary>
    /// The constructor fixes the mode to Read, and InitRead loads a bill only once per instance.
    /// </summary>
    internal class ReadQuoteBillDetailViewModel : QuoteBillDetailViewModel, IReadQuoteBillDetailViewModel {
        /// <summary>
        /// Repository that UpdateReference saves the supplier record through.
        /// </summary>
        private ISupplierRepository _supplierRepository;

        public bool CanModify
        { 
            get
            {
                // Null and empty lists both mean no orders exist yet, which is the same test
                // Modify applies before it opens the modify view.
                return CurrentInfo.SubordinateInfos == null ||  CurrentInfo.SubordinateInfos.Count <= 0;
            }
        }

        public virtual string HeaderImage {
            get {
                // The null check on CurrentInfo lets a binding read this before any bill is
                // loaded, and that case falls back to the not-yet-ordered image.
                if (CurrentInfo == null || CurrentInfo.SubordinateInfos == null ||  CurrentInfo.SubordinateInfos.Count <= 0)
                    return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/orderNo.png";
                else
                    return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/orderAlready.png";
            }
        }

        /// <summary>
        /// Saving is offered only when QuabevoUserId is non-zero and the supplier is not yet in
        /// the register.
        /// </summary>
        public bool CanSupplierSave
        {
            get
            {
                // Example: QuabevoUserId 0 gives false whatever the saved flag is, while
                // QuabevoUserId 7 with an unsaved supplier gives true.
                bool isSaved = CurrentInfo.IsSupplierSaved;
                bool canSave = CurrentInfo.QuabevoUserId != 0;
                return canSave && !isSaved;
            }
        }

        public ReadQuoteBillDetailViewModel(IQuoteBillRepository repository): base(repository) {
            DetailViewModelMode = DetailViewModelMode.Read;
        }

        protected override void OnActivate() {
            base.OnActivate();
            // Runs after base activation, so change notifications for the current bill are raised
            // each time the screen becomes active.
            NotifyCurrentChanged();
        }

        public override void InitRead(object obj) {
            // Returns at once when a bill is already loaded, so a second call keeps the open bill.
            // The list manager's collection view is set before base.InitRead runs.
            if(_currentInfo != null) return;
            _infoCollectionView = IocApp.Get<IQuoteBillListManagerViewModel>().InfoCollectionView;
            base.InitRead(obj);
        }

        public override void BackListManager() {
            // The screen closes before the list manager is shown in the same container.
            TryClose();
            ContainerViewModel.ShowScreenInMe(IocApp.Get<IQuoteBillListManagerViewModel>());
        }

        public override void Modify() {;
            // A bill with any subordinate bill gets a warning that ordering has already taken
            // place and cannot be modified. Otherwise the shared detail view opens in Modify mode
            // on this same bill object.
            if(_currentInfo.SubordinateInfos != null && _currentInfo.SubordinateInfos.Count > 0) {
                MessageDialogView.ShowWarning(SelfView, "该报价单已经发生了订购业务，不能进行修改！");
                return;
            }
            ViewManager.ShowDetail<IQuoteBillDetailViewModel>(DetailViewModelMode.Modify, _currentInfo);
        }

        public void Copy() {
            // Copy mode opens the editable detail view with this bill as the source of a new one.
            ViewManager.ShowDetail<IQuoteBillDetailViewModel>(DetailViewModelMode.Copy, _currentInfo);
        }

        public void Order() {
            if(!ReadSupplierCheck()) return;
            // A purchase order is started by opening its detail view in Copy mode with this
            // quotation as the source. This happens only when ReadSupplierCheck returns true.
            ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.Copy, _currentInfo);
        }

        public override bool IsDisplayOpenRelevantBill {
            // True when the bill has a superior bill or at least one subordinate bill, and false
            // when no bill is loaded.
            get { return CurrentInfo != null && (CurrentInfo.SuperiorInfo != null || (CurrentInfo.SubordinateInfos != null && CurrentInfo.SubordinateInfos.Count > 0)); }
        }

        public virtual void ReadSupplier() {
            // After the same supplier check as Order, the supplier opens in a read-only dialog.
            if(!ReadSupplierCheck()) return;
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.Read, _currentInfo.SupplierInfo);
        }

        private bool ReadSupplierCheck()
        {
            // Returns true when the supplier is already saved or saving is not offered
            // (QuabevoUserId 0). Otherwise the user is asked whether to register it now. No
            // returns false, and Yes calls SaveSupplierInfo and still returns false, so the
            // calling action stops either way.
            if (!this._currentInfo.IsSupplierSaved && this.CanSupplierSave)
            {
                if (MessageDialogView.ShowDialog(SelfView, "该供应商还未保存到供应商库，建议您先对供应商进行入库，否则无法生成订购单，现在立即入库？", MessageDialogButton.YesNo) == MessageDialogResult.No) return false;
                this.SaveSupplierInfo();
                return false;
            }
            return true;
        }

        private void UpdateReference(SupplierInfo info)
        {
            // The new contact is copied from the supplier fields on the quotation. It becomes the
            // main contact only when the supplier had no contacts before.
            info.ContacterInfos.Add(new ContacterInfo() { ContacterName = CurrentInfo.SupplierContacterName,
                TelCountryNo = CurrentInfo.SupplierTelCountryNo, TelNo = CurrentInfo.SupplierTelNo,
                Email = CurrentInfo.SupplierEmail, Mobie = CurrentInfo.SupplierMobie,
                FaxCountryNo = CurrentInfo.FaxCountryNo, FaxNo = CurrentInfo.FaxNo, IsMain = info.ContacterInfos.Count == 0});
            // The supplier is saved first, then linked to the current bill, and the bill is saved
            // with the link.
            this._supplierRepository.Save(info);
            this.CurrentInfo.SupplierInfo = info;
            this.CurrentInfo.IsSupplierSaved = true;
            
            this._repository.Save(this._currentInfo);

            // Every stored quotation whose SupplierName equals the saved supplier's name gets the
            // same SupplierInfo and the saved flag, and the current bill can be among them.
            var entities = this._repository.Query<QuoteBillInfo>(x => x.SupplierName == info.SupplierName).List();
            foreach (var entity in entities)
            {
                entity.SupplierInfo = info;
                entity.IsSupplierSaved = true;

                this._repository.Save(entity);
            }
        }

        public override string ExportExcelTemplatePath {
            // The inquiry export template is used for quotations too, taken from the folder that
            // ExcelHelper.TemplatePath names.
            get { return string.Format(@"{0}\询价单导出模板.xls", ExcelHelper.TemplatePath); }
        }
        public override string ExportExcelDefaultName {
            // The default file name joins the bill number with today's date in yyyyMMdd form.
            get { return string.Format("报价单-{0}-{1}", CurrentInfo.BillNo, DateTime.Now.ToString("yyyyMMdd")); }
        }
        public override void ExportToExcel(IWorkbook template)
        {
            //1.Get Sheet
            template.SetSheetName(0, _currentInfo.BillNo);
            // The sheet is renamed to the bill number. Every later write relies on the template
            // already containing the addressed rows and cells.
            ISheet sheet = template.GetSheetAt(0);
            // Header fields come from the inquiry this quotation answers, so they are written only
            // when SuperiorInfo is an InquireBillInfo; otherwise the template header is left as it
            // is.
            var info = _currentInfo.SuperiorInfo as InquireBillInfo;
            if (info != null) {

            sheet.GetRow(0).GetCell(ExcelHelper.GetColIndexByLetter("AF")).SetCellValue(info.BillNo);//NO.
            sheet.GetRow(1).GetCell(ExcelHelper.GetColIndexByLetter("AF")).SetCellValue(ExcelHelper.FormatDateTime(info.InquireDate));//Date
            sheet.GetRow(2).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(info.BillTitle);//Title

            sheet.GetRow(4).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(ExcelHelper.FormatDateTime(info.QuoteDeadlineDate));//Deadline
            sheet.GetRow(4).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(ExcelHelper.FormatDateTime(info.ExpectDeliveryDate));

            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(info.DeliveryMode);//DeliveryMode
            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(info.DeliveryFormatAddress);//DeliveryAddress
            // A null IsInvoiced leaves the cell empty, and true or false writes the matching
            // yes/no text. Invoice type and tax are filled only when it is true, for example
            // TaxRate 13 gives "13%".
            sheet.GetRow(6).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(info.IsInvoiced.HasValue? info.IsInvoiced.Value?"是":"否":string.Empty);//IsInvoiced
            sheet.GetRow(6).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(info.IsInvoiced.HasValue && info.IsInvoiced.Value ? info.InvoiceType:string.Empty);//InvoiceType
            sheet.GetRow(6).GetCell(ExcelHelper.GetColIndexByLetter("AK")).SetCellValue(info.IsInvoiced.HasValue && info.IsInvoiced.Value ? string.Format("{0}%",info.TaxRate) : string.Empty);//Tax
            sheet.GetRow(7).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(info.PaymentMode); //PaymentMode
            sheet.GetRow(7).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(info.PaymentConvention);//PaymentConvention
            sheet.GetRow(8).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(info.Remarks);//Remarks

            sheet.GetRow(9).GetCell(ExcelHelper.GetColIndexByLetter("E")).SetCellValue(info.OurName);
            sheet.GetRow(9).GetCell(ExcelHelper.GetColIndexByLetter("S")).SetCellValue(info.OurContacterName);
            sheet.GetRow(9).GetCell(ExcelHelper.GetColIndexByLetter("Y")).SetCellValue(this.GetOurContactInfo(info));
            sheet.GetRow(9).GetCell(ExcelHelper.GetColIndexByLetter("AH")).SetCellValue(ExcelHelper.FormatFaxTelephone(info.OurFaxNo, string.Empty, info.OurFaxCountryNo));
            }

            // Zero-based index of the first product row. The template reserves ten product rows,
            // indexes 15 to 24.
            const int ourSupplierRow = 15;
            decimal amount = 0m;

            for (int i = 0; i < _currentInfo.UIProdInfos.Count; i++) {
                if (i > 9) {
                    // From the eleventh product on, the template's first product row is copied to
                    // the new position to add a formatted row. For example, product index 10
                    // copies row 15 to row 25.
                    sheet.GetRow(ourSupplierRow).CopyRowTo(i + ourSupplierRow);
                    sheet.GetRow(ourSupplierRow + i).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                    // NPOI row heights are in twentieths of a point, so 400 is 20 points.
                    sheet.GetRow(ourSupplierRow + i).Height = 400;
                }

                sheet.GetRow(i + ourSupplierRow).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                sheet.GetRow(i + ourSupplierRow).GetCell(ExcelHelper.GetColIndexByLetter("D")).SetCellValue(_currentInfo.UIProdInfos[i].ProdName); //产品名称
                sheet.GetRow(i + ourSupplierRow).GetCell(ExcelHelper.GetColIndexByLetter("K")).SetCellValue(_currentInfo.UIProdInfos[i].DescItem); //规格说明
                sheet.GetRow(i + ourSupplierRow).GetCell(ExcelHelper.GetColIndexByLetter("P")).SetCellValue(_currentInfo.UIProdInfos[i].Unit);//计价单位
                double? quantity = _currentInfo.UIProdInfos[i].Quantity;
                // Quantity and unit price are written only when present, which leaves the template
                // cell untouched otherwise. A missing DeductAmount is written as 0.
                if (quantity != null) sheet.GetRow(i + ourSupplierRow).GetCell(ExcelHelper.GetColIndexByLetter("R")).SetCellValue(quantity.Value);//数量
                decimal? unitPrice = _currentInfo.UIProdInfos[i].UnitPrice;
                if (unitPrice != null) sheet.GetRow(i + ourSupplierRow).GetCell(ExcelHelper.GetColIndexByLetter("V")).SetCellValue((double)unitPrice.Value); //报价
                sheet.GetRow(i + ourSupplierRow).GetCell(ExcelHelper.GetColIndexByLetter("Z")).SetCellValue(_currentInfo.UIProdInfos[i].DeductAmount.HasValue ? (double)_currentInfo.UIProdInfos[i].DeductAmount.Value : 0);//不含税价格
                sheet.GetRow(i + ourSupplierRow).GetCell(ExcelHelper.GetColIndexByLetter("AD")).SetCellValue((double)_currentInfo.UIProdInfos[i].Amount);//小计
                sheet.GetRow(i + ourSupplierRow).GetCell(ExcelHelper.GetColIndexByLetter("AI")).SetCellValue(_currentInfo.UIProdInfos[i].QuoteRemarks);//报价备注

                // The running total is built from each product's Amount and feeds both the
                // uppercase Chinese amount text and the numeric total cell.
                amount += _currentInfo.UIProdInfos[i].Amount;
            }

            // The footer starts right after the product table, which is never shorter than ten
            // rows. For example, 3 products give 25 and 12 products give 27.
            int endRow = (_currentInfo.UIProdInfos.Count > 10 ? _currentInfo.UIProdInfos.Count : 10) + ourSupplierRow;
            sheet.GetRow(endRow).Height = 400;
            sheet.GetRow(endRow).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(string.Format("总金额：{0}", ExcelHelper.CurrencyToChineseUpper(amount)));
            sheet.GetRow(endRow).GetCell(ExcelHelper.GetColIndexByLetter("AD")).SetCellValue((double)amount);

            // Footer rows are addressed at fixed offsets from endRow: +2 holds the price expiry
            // and delivery days, +3 the quote description, and +5 to +7 the supplier block.
            sheet.GetRow(endRow + 1).Height = 100;
            sheet.GetRow(endRow + 2).Height = 400;
            sheet.GetRow(endRow + 2).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(ExcelHelper.FormatDateTime(this._currentInfo.PriceExpiryDate));
            // A null DeliveryDays writes an empty string instead of a number.
            sheet.GetRow(endRow + 2).GetCell(ExcelHelper.GetColIndexByLetter("T")).SetCellValue(_currentInfo.DeliveryDays != null ? _currentInfo.DeliveryDays.Value.ToString() : string.Empty);

            sheet.GetRow(endRow + 3).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(_currentInfo.QuoteDesc);
            sheet.GetRow(endRow + 3).Height = 1600;

            sheet.GetRow(endRow + 5).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(_currentInfo.SupplierName);
            sheet.GetRow(endRow + 6).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(_currentInfo.SupplierContacterName);
            sheet.GetRow(endRow + 6).GetCell(ExcelHelper.GetColIndexByLetter("AG")).SetCellValue(this.GetSupplierContactInfo(null));
            sheet.GetRow(endRow + 7).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(ExcelHelper.FormatDateTime(_currentInfo.QuoteDate));
            // The supplier fax is formatted from its number and country code with an empty middle
            // part, the same way as the inquiry's own fax in the header.
            sheet.GetRow(endRow + 7).GetCell(ExcelHelper.GetColIndexByLetter("AG")).SetCellValue(ExcelHelper.FormatFaxTelephone(_currentInfo.SupplierFaxNo, string.Empty, _currentInfo.SupplierFaxCountryNo));
        }
    }
}
