/*
 * Shows a loaded invoice read-only, writes it into an Excel template, and opens other screens to
 * edit, copy, pay or view the supplier. ExportToExcel stores the template's first sheet in _sheet,
 * then writes each header, bill row and footer value through SafetyGetCellValue, which reads that
 * sheet. Bill rows start at row index 12, and the template holds ten of them. The total and signer
 * rows move down by ten or by the bill count, whichever is larger. LoadReadOnlyInfo adds one blank
 * bill record to an empty bill list and resets the payment aggregate before it is summed again.
 */
using System;
using System.Linq;
using System.Windows;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Repository;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Invoice;
using Quabevo.View.Interface.Paymentrecord;
using Caliburn.Micro;
using NPOI.HSSF.UserModel;

using NPOI.SS.Util;
using NPOI.SS.UserModel;


namespace Quabevo.View.Invoice.ViewModels
{
    public class ReadInvoiceDetailViewModel : InvoiceDetailViewModel, IReadInvoiceDetailViewModel
    {
         /// <summary>
         /// Joins the shared template folder and a fixed file name with a backslash.
         /// </summary>
         public override string ExportExcelTemplatePath { get { return string.Format("{0}\\发票记录导出模板.xls", ExcelHelper.TemplatePath); } }
         /// <summary>
         /// Builds the name from the invoice number and today's date in yyyyMMdd form.
         /// </summary>
         public override string ExportExcelDefaultName { get {  return  string.Format("发票记录-{0}-{1}",CurrentInfo.InvoiceNo,DateTime.Now.ToString("yyyyMMdd"));} }

        /// <summary>
        /// 用于导出excel模板的sheet引用
        /// </summary>
        private ISheet _sheet;

 

        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        public object GetRelativeEntity(object obj)
        {
            return obj;
        }


        /// <summary>
        /// Fills the template's first sheet in place, from the header cells down to the signer row.
        /// It throws ArgumentException as soon as a needed row or cell is missing.
        /// </summary>
        public override void ExportToExcel(IWorkbook template)
        {
                var sheet = template.GetSheetAt(0);
                if (sheet == null)
                {
                    throw new ArgumentException(string.Format("{0}的sheet不存在！", ExportExcelTemplatePath));
                }

                // This must be set before any cell write, because SafetyGetCellValue reads its
                // rows from _sheet.
                _sheet = sheet;

                //发票日期
                SafetyGetCellValue(1,  "AG",  ExcelHelper.FormatDateTime(_currentInfo.ReceiveDate));

                //客户抬头
                SafetyGetCellValue(3,  "E",  _currentInfo.SupplierName);
                //联系人
                SafetyGetCellValue(3, "R", _currentInfo.SupplierContacterName);
                //电话
                SafetyGetCellValue(3, "X", GetSupplierContactInfo((BillInfo) null));
                //传真
                SafetyGetCellValue(3, "AG", ExcelHelper.FormatFaxTelephone(_currentInfo.SupplierFaxNo, "", _currentInfo.SupplierFaxCountryNo));

                //发票号
                SafetyGetCellValue(6,  "G",_currentInfo.InvoiceNo);
                //发票金额 和发票类型 存在单元格合并
                SafetyGetCellValue(6,  "X", _currentInfo.Amount ?? 0);
                // A null invoice type becomes an empty string cell, as SafetyGetCellValue handles
                // it.
                SafetyGetCellValue(7,  "G",  _currentInfo.InvoiceType);
                //发票税率 和备注 存在单元格合并
                SafetyGetCellValue(7, "X", _currentInfo.TaxRate != null ? _currentInfo.TaxRate + "%" : string.Empty);
                // A null amount was written as 0 two lines above, but null remarks become an empty
                // string.
                SafetyGetCellValue(8,  "G", _currentInfo.Remarks);
                // NPOI row indexes start at zero, so 12 is the first bill line of the template.
                var row = 12;
                decimal paymentAggregateAmount = 0;
                if (_currentInfo.BillInfoOfInvoices != null && _currentInfo.BillInfoOfInvoices.Any())
                {
                    for (int i = 0; i < _currentInfo.BillInfoOfInvoices.Count; i++)
                    {
                        var billRecordInfo = _currentInfo.BillInfoOfInvoices[i];
                        // The first ten bills (i from 0 to 9) fill the template rows 12 to 21.
                        // From i = 10 on, row 12 is copied to row 12 + i, so the eleventh bill
                        // goes to row 22.
                        if (i > 9)
                        {
                            sheet.GetRow(row).CopyRowTo(row + i);
                            SafetyGetCellValue(row + i, "B", (i + 1));
                            // NPOI row height is in twips, so 400 makes each added row 20 points
                            // high.
                            sheet.GetRow(row + i).Height = 20*20;
                        }
                        SafetyGetCellValue(row + i, "B", (i + 1));
                        SafetyGetCellValue(row + i, "D", billRecordInfo.CustomBillNo);
                        SafetyGetCellValue(row + i, "K", billRecordInfo.DiffrenceAmount);
                        SafetyGetCellValue(row + i, "P", billRecordInfo.CurrentAmount);
                        SafetyGetCellValue(row + i, "U", billRecordInfo.PaymentAmount);
                        SafetyGetCellValue(row + i, "Z", billRecordInfo.Remarks);
                        paymentAggregateAmount += billRecordInfo.PaymentAmount ?? 0;

                    }
                }
                // With 3 bills rowCount is 10 and the total row is 22. With 15 bills it is 15 and
                // the total row is 27.
                var rowCount = _currentInfo.BillInfoOfInvoices != null && _currentInfo.BillInfoOfInvoices.Count > 10
                                   ? _currentInfo.BillInfoOfInvoices.Count
                                   : 10;
                row += rowCount;
                // Writes the invoice amount in Chinese upper-case currency form, treating a null
                // amount as 0. The signer row is written two rows below this one.
                SafetyGetCellValue(row,  "B",
                          string.Format("本期到票总金额：{0}",
                                        ExcelHelper.CurrencyToChineseUpper(_currentInfo.Amount ?? 0)));
                SafetyGetCellValue(row,  "Z", _currentInfo.Amount);
                // Uses the same 400-twip height as the copied bill rows.
                sheet.GetRow(row).Height = 20*20;

                //提出者
                
                SafetyGetCellValue(row+2,  "E",  _currentInfo.OurName);
                //联系人
                SafetyGetCellValue(row+2,  "R" , _currentInfo.OurContacterName);
                //电话
                SafetyGetCellValue(row + 2, "X", GetOurContactInfo((BillInfo) null));
                //传真
                SafetyGetCellValue(row + 2, "AG", ExcelHelper.FormatFaxTelephone(_currentInfo.OurFaxNo, "", _currentInfo.OurFaxCountryNo));
        }


        /// <summary>
        /// Writes a value into an existing cell found by row index and column letter; it never
        /// creates rows or cells. Bool, DateTime, rich text and string values are set as they are,
        /// and null becomes an empty string. Any other value is turned into text and parsed as a
        /// double, so decimal 12.5 becomes 12.5. A value that fails to parse throws
        /// ArgumentException.
        /// </summary>
        private void SafetyGetCellValue(int rowIndex, string letter, object value)
        {
            var row = _sheet.GetRow(rowIndex);
            if (row == null) throw new ArgumentException(string.Format("The row index {0} not exists in sheet {1}!", rowIndex, _sheet.SheetName));
            var cell = row.GetCell(ExcelHelper.GetColIndexByLetter(letter));
            if (cell == null) throw new ArgumentException(string.Format("The cell letter {2} of row index {0} not exists in sheet {1}!", rowIndex, _sheet.SheetName, letter));
            if (value is bool)
            {
                cell.SetCellValue((bool)value);
            }
            else if (value is DateTime)
            {
                cell.SetCellValue((DateTime)value);
            }
            else if (value is IRichTextString)
            {
                cell.SetCellValue((IRichTextString)value);
            }
            else if (value is string)
            {
                cell.SetCellValue((string)value);
            }
            else if (value == null)
            {
                cell.SetCellValue(string.Empty);
            }
            else
            {
                double numricValue;
                // Parsing goes through ToString, so it follows the current culture's number
                // format.
                if (!string.IsNullOrEmpty(value.ToString()) && double.TryParse(value.ToString(), out numricValue))
                {
                    cell.SetCellValue(numricValue);
                }
                else
                {
                    throw new ArgumentException(string.Format("the value :{4} Exists not provided type {3} :  The cell letter {2} of row index {0}  in sheet {1}!", rowIndex, _sheet.SheetName, letter, value.GetType().Name, value));
                }
            }
        }

  


        /// <summary>
        /// Kept so that Modify can check whether payment records refer to the invoice.
        /// </summary>
        private readonly IPaymentrecordInfoService PaymentrecordInfoService;

        /// <summary>
        /// Passes all services to the base class and fixes the view model in read-only mode.
        /// </summary>
        public ReadInvoiceDetailViewModel(IInvoiceService _invoiceService, IPurchaseOrderService _purchaseOrderService, IPaymentrecordInfoService _paymentrecordInfoService, ICommonParamService _commonParamService)
            : base(_invoiceService, _purchaseOrderService, _paymentrecordInfoService, _commonParamService)
        {
            this.PaymentrecordInfoService = _paymentrecordInfoService;

            this.DetailViewModelMode = Core.ViewModelComponent.ViewModels.DetailViewModelMode.ReadOnly;

        }


        /// <summary>
        /// Runs only once per loaded invoice. The list manager's collection view is set before
        /// base.InitRead runs.
        /// </summary>
        public override void InitRead(object obj)
        {
            if (_currentInfo != null)
                return;

            this._infoCollectionView = ClassFactory.GetInstance<IInvoiceListManagerViewModel>().InfoCollectionView;
            base.InitRead(obj);
        }

        /// <summary>
        /// If payment records reference the invoice's BillNo, a warning is shown first, and Cancel
        /// stops the edit.
        /// </summary>
        public override void Modify()
        {
            if (_currentInfo == null)
                return;
            if (PaymentrecordInfoService.HasInvoice(_currentInfo.BillNo) && MessageDialogView.ShowWarning(SelfView, "该发票已被付款记录关联，修改后付款记录不会同步更新。") == MessageDialogResult.Cancel)
                return;
            // A summary invoice has exactly one bill line with an empty BillNo. Its CurrentAmount
            // is zeroed before the same _currentInfo object is opened for editing.
            if (this.CurrentInfo.BillInfoOfInvoices != null && this.CurrentInfo.BillInfoOfInvoices.Count == 1 && string.IsNullOrEmpty(this.CurrentInfo.BillInfoOfInvoices.First().BillNo))//如果是概要发票 ,在同一条发票中修改时
            {
                this.CurrentInfo.BillInfoOfInvoices.First().CurrentAmount = 0;
            }

            ViewManager.ShowDetail<IInvoiceDetailViewModel>(DetailViewModelMode.Modify, _currentInfo);
        }

        /// <summary>
        /// A non-null empty bill list gets one new blank record, so any non-null list reaches
        /// SumInvoiceAmount. A null list is left null, and the aggregate stays 0.
        /// </summary>
        public override void LoadReadOnlyInfo(object info)
        {
            base.LoadReadOnlyInfo(info);

            if (CurrentInfo.BillInfoOfInvoices != null && !CurrentInfo.BillInfoOfInvoices.Any())
            {
                CurrentInfo.BillInfoOfInvoices.Add(BillRecordInfoOfInvoice.New());
            }

            this.CurrentInfo.PaymentAggregateAmount = 0;
            if (CurrentInfo.BillInfoOfInvoices != null && CurrentInfo.BillInfoOfInvoices.Any())
            {
                SumInvoiceAmount();
            }

        }

        private static readonly string[] names = new[] { "七、", "八、", "九、", "十、" };

        /// <summary>
        /// Refreshes IsDisplayOpenRelevantBill each time the view is activated.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            this.NotifyCurrentChanged();
        }

        /// <summary>
        /// This override raises a change only for IsDisplayOpenRelevantBill.
        /// </summary>
        public override void NotifyCurrentChanged()
        {
            NotifyOfPropertyChange(() => IsDisplayOpenRelevantBill);
        }

        /// <summary>
        /// Runs base.Copy first. For a summary invoice it then drops the single placeholder bill
        /// line, so the new invoice opens with an empty bill list.
        /// </summary>
        public override void Copy() 
        {
            base.Copy();

            if (this.CurrentInfo.BillInfoOfInvoices != null && this.CurrentInfo.BillInfoOfInvoices.Count == 1 && string.IsNullOrEmpty(this.CurrentInfo.BillInfoOfInvoices[0].BillNo))//如果是概要发票 
            {
                this.CurrentInfo.BillInfoOfInvoices.Clear();
            }

            ViewManager.ShowDetail<IInvoiceDetailViewModel>(DetailViewModelMode.New, _currentInfo);
        }


        /// <summary>
        /// Does nothing when no invoice is loaded. Otherwise it loads the supplier by
        /// FK_SUPPLIER_NO, attaches its main contacts and shows them in a read-only dialog.
        /// </summary>
        public virtual void ReadSupplier()
        {
            if (_currentInfo == null)
                return;
            _currentInfo.SupplierInfo = ClassFactory.GetInstance<ISupplierInfoService>().GetSupplierBySupplierNo(_currentInfo.FK_SUPPLIER_NO);
            _currentInfo.SupplierInfo.ContacterInfos = ClassFactory.GetInstance<ISupplierInfoService>().getMainContacterInfos( _currentInfo.SupplierInfo.Id, false).ToList();
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.ReadOnly, _currentInfo.SupplierInfo);
        }
     

        /// <summary>
        /// Opens a new payment record detail that receives the current invoice.
        /// </summary>
        public void Pay()
        {
            ViewManager.ShowDetail<IPaymentrecordDetailViewModel>(DetailViewModelMode.New, _currentInfo);
        }


    }
}
