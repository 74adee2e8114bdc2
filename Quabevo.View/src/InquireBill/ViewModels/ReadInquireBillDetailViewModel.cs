/*
 * Read-only detail view model for one inquire bill, exported through MEF as non-shared so each
 * request gets its own instance. ExportToExcel fills sheet 0 of an NPOI workbook template with the
 * bill's header fields, one row per item, and resized footer rows. On activation the bill is
 * reloaded from the inquire service and the bindings for CanModify, HeaderImage and
 * IsDisplayOpenRelevantBill are refreshed. The remaining methods hand the current bill to other
 * detail views through ViewManager.
 */
using System;
using System.Linq;
using System.ComponentModel.Composition;
using Quabevo.View.Interface.InquireBill;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.Infrastructure.Helpers;
using NPOI.SS.UserModel;
using System.Windows;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.InquireBill.ViewModels
{
    [Export(typeof(IReadInquireBillDetailViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class ReadInquireBillDetailViewModel : InquireBillDetailViewModel, IReadInquireBillDetailViewModel, IInquireBillDetailViewModel, IReadDetailViewModel, IDetailViewModel
    {
        /// <summary>
        /// Kept so NotifyCurrentChanged can reload the current bill.
        /// </summary>
        private IInquireService _inquireService;

        public override string ExportExcelTemplatePath
        {
            get
            {
                // Joins the helper's template folder and a fixed file name with a backslash.
                return string.Format("{0}\\询价单导出模板.xls", ExcelHelper.TemplatePath);
            }
        }

        public override string ExportExcelDefaultName
        {
            get
            {
                // Fixed prefix, bill number and today's date as yyyyMMdd. For example, bill B001
                // gives the prefix, then "-B001-", then eight date digits.
                return string.Format("询价单-{0}-{1}", this.CurrentInfo.BillNo, DateTime.Now.ToString("yyyyMMdd"));
            }
        }

        /// <summary>
        /// Writes into fixed rows and columns of the template's first sheet. Row indexes are
        /// zero-based, and column letters are converted to indexes. The template must already
        /// contain every row and cell addressed here, because the writes go to existing cells.
        /// </summary>
        public override void ExportToExcel(IWorkbook template)
        {
            template.SetSheetName(0, this._currentInfo.BillNo);
            ISheet sheet = template.GetSheetAt(0);
            sheet.GetRow(0).GetCell(ExcelHelper.GetColIndexByLetter("AG")).SetCellValue(this._currentInfo.BillNo);
            sheet.GetRow(1).GetCell(ExcelHelper.GetColIndexByLetter("AG")).SetCellValue(ExcelHelper.FormatDateTime(this._currentInfo.InquireDate));
            sheet.GetRow(2).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(this._currentInfo.BillTitle);
            sheet.GetRow(4).GetCell(ExcelHelper.GetColIndexByLetter("I")).SetCellValue(ExcelHelper.FormatDateTime(this._currentInfo.QuoteDeadlineDate));
            sheet.GetRow(4).GetCell(ExcelHelper.GetColIndexByLetter("AB")).SetCellValue(ExcelHelper.FormatDateTime(this._currentInfo.ExpectDeliveryDate));
            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("I")).SetCellValue(this._currentInfo.DeliveryMode);
            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("AB")).SetCellValue(this._currentInfo.DeliveryFormatAddress);
            // A null IsInvoiced leaves the cell empty. True and false each write one of two
            // literal strings.
            sheet.GetRow(6).GetCell(ExcelHelper.GetColIndexByLetter("I")).SetCellValue(this._currentInfo.IsInvoiced.HasValue ? (this._currentInfo.IsInvoiced.Value ? "是" : "否") : string.Empty);
            // Invoice type and tax rate are written only when IsInvoiced is true; null and false
            // both leave these cells blank.
            sheet.GetRow(6).GetCell(ExcelHelper.GetColIndexByLetter("AB")).SetCellValue((!this._currentInfo.IsInvoiced.HasValue || !this._currentInfo.IsInvoiced.Value) ? string.Empty : this._currentInfo.InvoiceType);
            // A tax rate of 13 is written as the text "13%".
            sheet.GetRow(6).GetCell(ExcelHelper.GetColIndexByLetter("AK")).SetCellValue((!this._currentInfo.IsInvoiced.HasValue || !this._currentInfo.IsInvoiced.Value) ? string.Empty : string.Format("{0}%", this._currentInfo.TaxRate));
            sheet.GetRow(7).GetCell(ExcelHelper.GetColIndexByLetter("I")).SetCellValue(this._currentInfo.PaymentMode);
            sheet.GetRow(7).GetCell(ExcelHelper.GetColIndexByLetter("AB")).SetCellValue(this._currentInfo.PaymentConvention);
            sheet.GetRow(8).GetCell(ExcelHelper.GetColIndexByLetter("I")).SetCellValue(this._currentInfo.Remarks);
            sheet.GetRow(9).GetCell(ExcelHelper.GetColIndexByLetter("E")).SetCellValue(this._currentInfo.OurName);
            sheet.GetRow(9).GetCell(ExcelHelper.GetColIndexByLetter("S")).SetCellValue(this._currentInfo.OurContacterName);
            sheet.GetRow(9).GetCell(ExcelHelper.GetColIndexByLetter("Z")).SetCellValue(base.GetOurContactInfo(null));
            // Builds the fax text from the fax number and country code, with an empty string for
            // the middle part.
            sheet.GetRow(9).GetCell(ExcelHelper.GetColIndexByLetter("AI")).SetCellValue(ExcelHelper.FormatFaxTelephone(this._currentInfo.OurFaxNo, string.Empty, this._currentInfo.OurFaxCountryNo));
            // Item rows start at zero-based row 15. The template already holds ten formatted item
            // rows, 15 through 24.
            int rowIndex = 15;
            for (int i = 0; i < this._currentInfo.UIProdInfos.Count; i++)
            {
                // Only the eleventh item (i = 10) and later need a new row. For 12 items, row 15
                // is copied to rows 25 and 26.
                if (i > 9)
                {
                    // Every extra row is copied from the first item row, so it takes that row's
                    // formatting. The row has to exist before GetRow(rowIndex + i) returns a row that
                    // can be written to.
                    sheet.GetRow(rowIndex).CopyRowTo(i + rowIndex);
                    sheet.GetRow(rowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue((double)(i + 1));
                    // NPOI row heights are in twips, so 400 is 20 points.
                    sheet.GetRow(rowIndex + i).Height = 400;
                }
                // Item numbers are one-based: i = 0 writes 1.
                sheet.GetRow(i + rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue((double)(i + 1));
                sheet.GetRow(i + rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("D")).SetCellValue(this._currentInfo.UIProdInfos[i].ProdCustomNo);
                sheet.GetRow(i + rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(this._currentInfo.UIProdInfos[i].ProdName);
                sheet.GetRow(i + rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("O")).SetCellValue(this._currentInfo.UIProdInfos[i].DescItem);
                sheet.GetRow(i + rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("T")).SetCellValue(this._currentInfo.UIProdInfos[i].Unit);
                // An item with no quantity gets an empty quantity cell.
                if (this._currentInfo.UIProdInfos[i].Quantity.HasValue)
                {
                    // The quantity is cast to double because numeric cell values are doubles.
                    sheet.GetRow(i + rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("V")).SetCellValue((double)this._currentInfo.UIProdInfos[i].Quantity.Value);
                }
                else
                {
                    sheet.GetRow(i + rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("V")).SetCellValue(string.Empty);
                }
                sheet.GetRow(i + rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("AK")).SetCellValue(this._currentInfo.UIProdInfos[i].Remarks);
            }
            // The item block always spans at least ten rows, the template's own. Three items give
            // 10, and twelve items give 12.
            int itemRowCount = (this._currentInfo.UIProdInfos.Count > 10) ? this._currentInfo.UIProdInfos.Count : 10;
            // Points rowIndex at the first footer row. Three items give 25, and twelve give 27.
            rowIndex += itemRowCount;
            // The footer rows are located by counting down from the end of the item block, so the
            // heights below only match the template's layout when rowIndex is computed as above.
            sheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(string.Empty);
            sheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("AG")).SetCellValue(string.Empty);
            sheet.GetRow(rowIndex).Height = 400;
            // Heights of 400, 100, 400 and 1600 twips are 20, 5, 20 and 80 points.
            sheet.GetRow(rowIndex + 1).Height = 100;
            sheet.GetRow(rowIndex + 2).Height = 400;
            sheet.GetRow(rowIndex + 3).Height = 1600;
        }

        public override bool CanModify
        {
            get
            {
                // Editing is allowed only when QuabevoUserId is 0. The value is refreshed after
                // every reload through NotifyCurrentChanged.
                return base.CurrentInfo.QuabevoUserId == 0L;
            }
        }

        /// <summary>
        /// Picks one of two image resource paths. The first is used when there is no current bill
        /// or it has no subordinate infos; the second when it has at least one.
        /// </summary>
        public virtual string HeaderImage
        {
            get
            {
                return (base.CurrentInfo == null || base.CurrentInfo.SubordinateInfos == null || base.CurrentInfo.SubordinateInfos.Count <= 0) ? "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/quoteNo.png" : "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/quoteAlready.png";
            }
        }

        /// <summary>
        /// MEF supplies all four services to the base class. The inquire service is also kept here,
        /// and the mode is fixed to read-only.
        /// </summary>
        [ImportingConstructor]
        public ReadInquireBillDetailViewModel(IInquireService inquireService, IDeliveryAddressService deliveryAddressService, IPurchaseRequisitionService purchaseRequisitionService, ICommonParamService commonParamService) : base(inquireService, deliveryAddressService, purchaseRequisitionService, commonParamService)
        {
            this._inquireService = inquireService;
            base.DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Reloads the bill every time the view is activated. The send-supplier dialog also
            // triggers this through its callback.
            this.NotifyCurrentChanged();
        }

        /// <summary>
        /// Runs only once per instance: if a bill is already loaded, it returns, so the loaded bill
        /// is not replaced. Otherwise it first takes the list manager's collection view, then hands
        /// off to the base class.
        /// </summary>
        public override void InitRead(object obj)
        {
            if (this._currentInfo != null)
            {
                return;
            }
            this._infoCollectionView = ClassFactory.GetInstance<IInquireBillListManagerViewModel>().InfoCollectionView;
            base.InitRead(obj);
        }

        public override void NotifyCurrentChanged()
        {
            // The bill must be replaced first, because the three notifications below make bindings
            // re-read properties computed from CurrentInfo.
            base.CurrentInfo = this._inquireService.GetMirror(base.CurrentInfo, true);
            base.NotifyOfPropertyChange(() => this.IsDisplayOpenRelevantBill);
            base.NotifyOfPropertyChange(() => CanModify);
            base.NotifyOfPropertyChange(() => HeaderImage);
        }

        public override void Modify()
        {
            // A bill with subordinate infos opens the partial detail view in modify mode; any
            // other bill opens the full editor.
            if (_currentInfo.SubordinateInfos != null && _currentInfo.SubordinateInfosCount > 0)
            {
                ViewManager.ShowDetail<IPartReadInquireBillDetailViewModel>(DetailViewModelMode.Modify, _currentInfo);
            }
            else
            {
                ViewManager.ShowDetail<IInquireBillDetailViewModel>(DetailViewModelMode.Modify, _currentInfo);
            }
        }

        public override void Copy()
        {
            // Runs the base copy first, then opens a new editor with the current bill.
            base.Copy();
            ViewManager.ShowDetail<IInquireBillDetailViewModel>(DetailViewModelMode.New, _currentInfo);
        }

        public void Quote()
        {
            // Opens a new quote bill built from this inquire bill.
            ViewManager.ShowDetail<Quabevo.View.Interface.QuoteBill.IQuoteBillDetailViewModel>(DetailViewModelMode.New, _currentInfo);
        }

        public void CompareQuotaion()
        {
            // Opens the quotation comparison for this bill in read-only mode.
            ViewManager.ShowDetail<ICompareQuotaionViewModel>(DetailViewModelMode.ReadOnly, _currentInfo);
        }

        public override bool IsDisplayOpenRelevantBill
        {
            get
            {
                // True when the bill has a superior link or at least one subordinate.
                return this.CurrentInfo != null && (this.CurrentInfo.SuperiorInfo != null || (this.CurrentInfo.SubordinateInfos != null && this.CurrentInfo.SubordinateInfos.Count > 0));
            }
        }

        public void OpenSendSupplierRecordView()
        {
            // The dialog's close callback reruns OnActivate, so the bill is reloaded and the bound
            // properties refresh after the dialog.
            ViewManager.ShowDetailDialog<ISendSupplierRecordViewModel>(DetailViewModelMode.Modify, _currentInfo, delegate(object p)
            {
                OnActivate();
            });
        }

        public virtual void ReadSupplier(SupplierInfoOfInquire sioi)
        {
            // The supplier is looked up by number; when none is found, no dialog is shown.
            ISupplierInfoService supplierService = ClassFactory.GetInstance<ISupplierInfoService>();
            SupplierInfo supplier = supplierService.GetSupplierBySupplierNo(sioi.SupplierNo);
            if (supplier != null)
            {
                ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.ReadOnly, supplier);
            }
        }
    }
}
