/*
 * Read-only detail view model for one payment record, working on the `_currentInfo`/`CurrentInfo`
 * record held by its base class. `InitRead` loads that record once and works out summary amounts.
 * `ExportToExcel` fills the first sheet of an Excel template with the header, supplier, payment,
 * record, invoice and our-side details. The other methods hand the same record on: `Modify` opens
 * the editable view, `Copy` saves it and then opens it in add mode, and two more open the supplier
 * dialog and an aggregate report.
 */
using System;

using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Exceptions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.NH;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Interface.Paymentrecord.Repositories;
using Quabevo.Module.Interface.Paymentrecord.ViewModels;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using NPOI.SS.UserModel;
using Module = Quabevo.Core.Container.Module;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;


namespace Quabevo.Module.Paymentrecord.ViewModels
{
    public class ReadPaymentrecordDetailViewModel : PaymentrecordDetailViewModel, IReadPaymentrecordDetailViewModel
    {
        /// <summary>
        /// The template is a fixed file name inside `ExcelHelper.TemplatePath`, joined with a
        /// backslash.
        /// </summary>
        public override string ExportExcelTemplatePath
        {
            get
            {
                return string.Format("{0}\\付款记录导出模板.xls", ExcelHelper.TemplatePath);
            }
        }

        public override string ExportExcelDefaultName
        {
            get
            {
                // The default file name combines the bill number with today's date in the
                // eight-digit `yyyyMMdd` form.
                return string.Format("付款记录-{0}-{1}", CurrentInfo.BillNo, DateTime.Now.ToString("yyyyMMdd"));
            }
        }

        public override void ExportToExcel(IWorkbook template)
        {
            // Only the first sheet is used, and it is renamed to the bill number.
            template.SetSheetName(0, _currentInfo.BillNo);
            var sheet = template.GetSheetAt(0);

            sheet.GetRow(0).GetCell(ExcelHelper.GetColIndexByLetter("AP")).SetCellValue(_currentInfo.BillNo);

            //付款日期
            sheet.GetRow(1).GetCell(ExcelHelper.GetColIndexByLetter("AP"))
                .SetCellValue(ExcelHelper.FormatDateTime(_currentInfo.PaymentDate));

            //供应商信息
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(_currentInfo.SupplierName);
            // Row 3 holds the supplier block, with name, contact, contact info and fax in columns
            // F, W, AE and AO.
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(_currentInfo.SupplierContacterName);
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("AE"))
                .SetCellValue(GetSupplierContactInfo());
            // The fax text is built from the fax number and its country code, with an empty middle
            // part.
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("AO")).SetCellValue(
                ExcelHelper.FormatFaxTelephone(_currentInfo.SupplierFaxNo, string.Empty, _currentInfo.SupplierFaxCountryNo));

            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(_currentInfo.BankAccount);
            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(_currentInfo.OpeningBank);

            //付款信息
            sheet.GetRow(7).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(_currentInfo.PaymentType);
            // A missing amount is written as 0 rather than left blank.
            sheet.GetRow(7).GetCell(ExcelHelper.GetColIndexByLetter("AA")).SetCellValue(_currentInfo.Amount ?? 0);
            sheet.GetRow(8).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(_currentInfo.Remarks);

            //记录
            int count = 12;
            // Record rows start at sheet row 12, and this running sum of payment amounts feeds the
            // total row.
            double upExcelTotalPrice = 0;
            for (int i = 0; i < _currentInfo.Records.Count; i++)
            {
                // The template gives ten ready rows for indices 0–9. From the eleventh record on,
                // row 12 is copied to row `12 + i`, given the serial number `i + 1` in column B
                // and a fixed height. For example, 12 records copy row 12 to rows 22 and 23,
                // numbered 11 and 12.
                if (i > 9)
                {
                    sheet.GetRow(count).CopyRowTo(count + i);
                    sheet.GetRow(count + i).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                    sheet.GetRow(count + i).Height = 400;
                }

                sheet.GetRow(count + i).GetCell(ExcelHelper.GetColIndexByLetter("D")).SetCellValue(_currentInfo.Records[i].CustomBillNo);
                sheet.GetRow(count + i).GetCell(ExcelHelper.GetColIndexByLetter("K")).SetCellValue(_currentInfo.Records[i].Amount ?? 0);
                sheet.GetRow(count + i).GetCell(ExcelHelper.GetColIndexByLetter("R")).SetCellValue(_currentInfo.Records[i].CurrentAmount ?? 0);
                sheet.GetRow(count + i).GetCell(ExcelHelper.GetColIndexByLetter("X")).SetCellValue(_currentInfo.Records[i].PaymentAmount ?? 0);
                sheet.GetRow(count + i).GetCell(ExcelHelper.GetColIndexByLetter("AF")).SetCellValue(_currentInfo.Records[i].Remarks);
                // A null payment amount adds nothing to the total.
                upExcelTotalPrice += _currentInfo.Records[i].PaymentAmount ?? 0;
            }
            // The record block always takes at least ten rows, so the total row sits at 12 plus
            // the larger of the count and 10. Three records put it on row 22, and fifteen put it
            // on row 27.
            int addRecordRow = _currentInfo.Records.Count > 10 ? _currentInfo.Records.Count : 10;
            count = count + addRecordRow;//合计金额行

            // The total is written twice: as Chinese uppercase currency text in column B (the
            // double is cast to decimal for this) and as a number in column AF.
            sheet.GetRow(count).GetCell(ExcelHelper.GetColIndexByLetter("B"))
                .SetCellValue(string.Format("总金额：{0}", ExcelHelper.CurrencyToChineseUpper((decimal)upExcelTotalPrice)));
            sheet.GetRow(count).GetCell(ExcelHelper.GetColIndexByLetter("AF")).SetCellValue(upExcelTotalPrice);

            //发票记录
            count += 3;//发票开始行
            // Invoice rows start three rows below the records total. With three records, the total
            // is on row 22 and invoices begin on row 25.
            double downExcelTotalPrice = 0;
            for (int i = 0; i < _currentInfo.Invoices.Count; i++)
            {
                // Invoices follow the same ten-row rule as records, copying the first invoice row
                // for the eleventh invoice onward.
                if (i > 9)
                {
                    sheet.GetRow(count).CopyRowTo(count + i);
                    sheet.GetRow(count + i).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                    sheet.GetRow(count + i).Height = 400;
                }
                sheet.GetRow(count + i).GetCell(ExcelHelper.GetColIndexByLetter("D")).SetCellValue(_currentInfo.Invoices[i].InvoiceNo);
                sheet.GetRow(count + i).GetCell(ExcelHelper.GetColIndexByLetter("K")).SetCellValue(ExcelHelper.FormatDateTime(_currentInfo.Invoices[i].ReceiveDate));
                sheet.GetRow(count + i).GetCell(ExcelHelper.GetColIndexByLetter("Q")).SetCellValue(_currentInfo.Invoices[i].InvoiceType);
                // A tax rate is shown with a percent sign only when it has a value. Otherwise the
                // cell is set to an empty string.
                sheet.GetRow(count + i).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(
                    _currentInfo.Invoices[i].TaxRate.HasValue ? string.Format("{0}%", _currentInfo.Invoices[i].TaxRate ?? 0) : string.Empty);
                sheet.GetRow(count + i).GetCell(ExcelHelper.GetColIndexByLetter("AC")).SetCellValue(_currentInfo.Invoices[i].Amount ?? 0);
                sheet.GetRow(count + i).GetCell(ExcelHelper.GetColIndexByLetter("AG")).SetCellValue(_currentInfo.Invoices[i].Remarks);
                // A null invoice amount counts as zero in the invoice total.
                downExcelTotalPrice += _currentInfo.Invoices[i].Amount ?? 0;
            }

            // The invoice total row is the start row plus the larger of the invoice count and 10.
            // For example, a start of 25 with two invoices gives row 35.
            addRecordRow = _currentInfo.Invoices.Count > 10 ? _currentInfo.Invoices.Count : 10;
            count = count + addRecordRow;

            sheet.GetRow(count).GetCell(ExcelHelper.GetColIndexByLetter("B"))
                .SetCellValue(string.Format("总金额：{0}", ExcelHelper.CurrencyToChineseUpper((decimal)downExcelTotalPrice)));

            sheet.GetRow(count).GetCell(ExcelHelper.GetColIndexByLetter("AG")).SetCellValue(downExcelTotalPrice);

            // Our own company details go on the row directly below the invoice total, using the
            // same columns as the supplier block.
            sheet.GetRow(count + 1).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(_currentInfo.OurName);
            sheet.GetRow(count + 1).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(_currentInfo.OurContacterName);
            sheet.GetRow(count + 1).GetCell(ExcelHelper.GetColIndexByLetter("AE"))
                .SetCellValue(GetOurContactInfo());
            sheet.GetRow(count + 1).GetCell(ExcelHelper.GetColIndexByLetter("AO")).SetCellValue(
                ExcelHelper.FormatFaxTelephone(_currentInfo.OurFaxNo, string.Empty, _currentInfo.OurFaxCountryNo));
        }

        public ReadPaymentrecordDetailViewModel(IPaymentrecordRepository repository)
            : base(repository)
        {
            // The mode is fixed to Read for every instance.
            DetailViewModelMode = Core.ViewModelComponent.ViewModels.DetailViewModelMode.Read;
        }
        
        public bool CanModify
        {
            get
            {
                // Always returns true.
                return true;
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // After base activation, a change notification is raised for the current record so
            // bound views show it.
            NotifyCurrentChanged();
        }

        public override void InitRead(Object obj)
        {
            // Once a record is loaded, later calls return at once and keep the existing state and
            // amounts.
            if (_currentInfo != null)
            {
                return;
            }

            // The list manager's collection view is assigned before `base.InitRead` runs.
            _infoCollectionView = IocApp.Get<IPaymentrecordListManagerViewModel>().InfoCollectionView;

            base.InitRead(obj);

            if (CurrentInfo.Records != null && CurrentInfo.Records.Any())
            {
                // `PreviewAmount` becomes the sum of record payment amounts, with nulls skipped by
                // `Sum`. If there are no records, the existing value is left unchanged.
                CurrentInfo.PreviewAmount = CurrentInfo.Records.Sum(item => item.PaymentAmount);
            }

            if (CurrentInfo.Invoices != null && CurrentInfo.Invoices.Any())
            {
                // `InvoiceAmount` is summed the same way from invoice amounts and is likewise
                // untouched when there are no invoices.
                CurrentInfo.InvoiceAmount = CurrentInfo.Invoices.Sum(item => item.Amount);
            }
        }

        public void GetSupplierPayInfo()
        {
            // Resolves a report builder from the container and loads the `PaymentrecordAggregate`
            // report, passing the current supplier.
            var view = IocApp.Get<IReportBuilder>();
            view.LoadReport("PaymentrecordAggregate",
                CurrentInfo.SupplierInfo);
        }

        public override void Modify()
        {
            // Opens the editable detail view in Modify mode on the same record object.
            ViewManager.ShowDetail<IPaymentrecordDetailViewModel>(
                DetailViewModelMode.Modify,
                _currentInfo,null);
        }

        /// <summary>
        /// Returns true only when every invoice field is blank. A receive date counts as blank when
        /// it is null or equals `default(DateTime)`.
        /// </summary>
        private bool InvoicesIsNull(InvoiceInfoOfPayment invoiceInfoOfPayment)
        {
            if(invoiceInfoOfPayment.InvoiceNo.IsNullOrEmpty() && invoiceInfoOfPayment.Remarks.IsNullOrEmpty()
                &&!invoiceInfoOfPayment.Amount.HasValue && invoiceInfoOfPayment.InvoiceType.IsNullOrEmpty()
                && !invoiceInfoOfPayment.TaxRate.HasValue
                && (invoiceInfoOfPayment.ReceiveDate == default(DateTime) || !invoiceInfoOfPayment.ReceiveDate.HasValue))
            {
                return true;
            }
            return false;
        }

        public void Copy()
        {
            // A lone invoice with every field blank is removed before saving, so that placeholder
            // is not stored.
            if (CurrentInfo.Invoices != null && CurrentInfo.Invoices.Count == 1 && InvoicesIsNull(CurrentInfo.Invoices.FirstOrDefault()))
            {
                CurrentInfo.Invoices.Clear();
            }

            // Likewise, a lone record with no bill number is removed.
            if (CurrentInfo.Records != null && CurrentInfo.Records.Count == 1 && string.IsNullOrEmpty(CurrentInfo.Records.First().BillNo))
            {
                CurrentInfo.Records.Clear();
            }

            // The record is saved with the flag set to true, then refreshed from the repository,
            // before it is opened in Add mode.
            _repository.Save(CurrentInfo, true);
            _repository.Refresh(CurrentInfo);
            ViewManager.ShowDetail<IPaymentrecordDetailViewModel>(
                DetailViewModelMode.Add,
                _currentInfo,null);
        }

        public virtual void ReadSupplier()
        {
            // Opens a read-only supplier dialog for the current record's supplier.
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.Read, _currentInfo.SupplierInfo,null);
        }
    }
}
