/*
 * Shows a single payment record read-only and fills an Excel sheet from a fixed template. When the
 * record loads, GetRelativeEntity adds the supplier, its main contacts, the reconciliation lines,
 * invoices and attachments. InitDetail then pads empty or blank line lists with one placeholder
 * and sums the payment and invoice totals. Modify and Copy remove those placeholders before
 * passing the record to an editable detail view. ExportToExcel writes the header, line, invoice
 * and party blocks. Each table has ten prepared rows and grows downward for extra entries, so
 * every block after it moves down by the overflow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;

using Quabevo.View.Interface;
using Quabevo.View.Interface.Paymentrecord;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.Shell.Interface;
using Quabevo.Shell.Interface.ViewModels;
using NPOI.SS.UserModel;
using System.Collections;

namespace Quabevo.View.Paymentrecord.ViewModels
{
    /// <summary>
    /// 付款记录详情页ViewModel
    /// </summary>
    public class ReadPaymentrecordDetailViewModel : PaymentrecordDetailViewModel, IReadPaymentrecordDetailViewModel
    {
        #region DataMember
        #endregion

        /// <summary>
        /// The path joins ExcelHelper.TemplatePath and the template file name with a backslash.
        /// </summary>
        public override string ExportExcelTemplatePath
        {
            get
            {
                return $"{ExcelHelper.TemplatePath}\\付款记录导出模板.xls";
            }
        }

        public override string ExportExcelDefaultName
        {
            get
            {
                // CurrentInfo is cast to LightBillInfo to read its BillNo. The name is the fixed
                // prefix, the bill number and today's date as an eight-digit year-month-day stamp.
                return $"付款记录-{(this.CurrentInfo as LightBillInfo).BillNo}-{DateTime.Now.ToString("yyyyMMdd")}";
            }
        }

        /// <summary>
        /// Fills the template workbook in place, from top to bottom. The row of each later block
        /// depends on how many lines and invoices came before it, so the blocks must be written in
        /// this order.
        /// </summary>
        public override void ExportToExcel(IWorkbook template)
        {
            //修改sheet名称（单据编号）
            template.SetSheetName(0, this._currentInfo.BillNo);

            var sheet = template.GetSheetAt(0);
            //单据编码
            sheet.GetRow(0).GetCell(ExcelHelper.GetColIndexByLetter("AP")).SetCellValue(this._currentInfo.BillNo);
            //单据时间
            sheet.GetRow(1).GetCell(ExcelHelper.GetColIndexByLetter("AP")).SetCellValue(ExcelHelper.FormatDateTime(this._currentInfo.PaymentDate));

            //供应商全称
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(this._currentInfo.SupplierName);
            //联系人
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(this._currentInfo.SupplierContacterName);
            //电话
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("AE")).SetCellValue(this.GetSupplierContactInfo());
            //传真号
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("AO")).SetCellValue(ExcelHelper.FormatFaxTelephone(this._currentInfo.SupplierFaxNo, string.Empty, this._currentInfo.SupplierFaxCountryNo));

            //银行账号
            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(this._currentInfo.BankAccount);
            //开户银行
            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(this._currentInfo.OpeningBank);
            //付款类型
            sheet.GetRow(7).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(this._currentInfo.PaymentType);
            //付款金额
            sheet.GetRow(7).GetCell(ExcelHelper.GetColIndexByLetter("AA")).SetCellValue(Convert.ToDouble(this._currentInfo.Amount??0));
            //备注
            sheet.GetRow(8).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(this._currentInfo.Remarks);
            //对账单信息
            var index = 12;
            // Reconciliation lines start at row 12, where the template has ten prepared rows (12
            // to 21). Each entry past the tenth gets a new row copied from row 12 to row 12+i,
            // numbered i+1 in column B and set to a height of 400 twips. Missing amounts are
            // written as 0.
            for (var i = 0; i < this._currentInfo.Records.Count; i++)
            {
                // i > 9 selects the eleventh entry onward. The first ten entries use the template
                // rows and keep their preset numbering.
                if (i > 9)
                {
                    sheet.GetRow(index).CopyRowTo(index + i);
                    sheet.GetRow(index + i).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                    sheet.GetRow(index + i).Height = 400;
                }
                //对账单号
                sheet.GetRow(index + i).GetCell(ExcelHelper.GetColIndexByLetter("D")).SetCellValue(this._currentInfo.Records[i].CustomBillNo);
                //对账金额
                sheet.GetRow(index + i).GetCell(ExcelHelper.GetColIndexByLetter("K")).SetCellValue(Convert.ToDouble(this._currentInfo.Records[i].Amount??0));
                //应付余额
                sheet.GetRow(index + i).GetCell(ExcelHelper.GetColIndexByLetter("R")).SetCellValue(Convert.ToDouble(this._currentInfo.Records[i].CurrentAmount ?? 0));
                //付款金额
                sheet.GetRow(index + i).GetCell(ExcelHelper.GetColIndexByLetter("X")).SetCellValue(Convert.ToDouble(this._currentInfo.Records[i].PaymentAmount ?? 0));
                //备注
                sheet.GetRow(index + i).GetCell(ExcelHelper.GetColIndexByLetter("AF")).SetCellValue(this._currentInfo.Records[i].Remarks);
            }

            // The totals row comes after the larger of the line count and ten. For example, 3
            // lines put it at 12 + 10 = row 22, and 14 lines put it at 12 + 14 = row 26.
            var lastIndex = this._currentInfo.Records.Count > 10 ? this._currentInfo.Records.Count : 10;
            index += lastIndex;
            //总金额
            sheet.GetRow(index).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(string.Format("总金额：{0}", ExcelHelper.CurrencyToChineseUpper((decimal)(this._currentInfo.PreviewAmount ?? 0))));
            // Writes PreviewAmount as a number. The cell before it shows the same amount as
            // Chinese uppercase currency words in column B. A null amount is written as 0.
            sheet.GetRow(index).GetCell(ExcelHelper.GetColIndexByLetter("AF")).SetCellValue(this._currentInfo.PreviewAmount ?? 0);
            //发票信息
            index += 3;
            // Invoices begin three rows below the reconciliation totals, for example at row 25
            // when there are ten or fewer lines. They use the same ten-row layout and copy their
            // first row for overflow. The tax rate is written as text with "%" appended, or left
            // empty when it has no value.
            for (var i = 0; i < this._currentInfo.Invoices.Count; i++)
            {
                if (i > 9)
                {
                    sheet.GetRow(index).CopyRowTo(index + i);
                    sheet.GetRow(index + i).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                    sheet.GetRow(index + i).Height = 400;
                }
                //发票编号
                sheet.GetRow(index + i).GetCell(ExcelHelper.GetColIndexByLetter("D")).SetCellValue(this._currentInfo.Invoices[i].InvoiceNo);
                //接受日期
                sheet.GetRow(index + i).GetCell(ExcelHelper.GetColIndexByLetter("K")).SetCellValue(ExcelHelper.FormatDateTime(this._currentInfo.Invoices[i].ReceiveDate));
                //发票类型
                sheet.GetRow(index + i).GetCell(ExcelHelper.GetColIndexByLetter("Q")).SetCellValue(this._currentInfo.Invoices[i].InvoiceType);
                //发票税率
                sheet.GetRow(index + i).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(this._currentInfo.Invoices[i].TaxRate.HasValue ? this._currentInfo.Invoices[i].TaxRate + "%" : string.Empty);
                //发票金额
                sheet.GetRow(index + i).GetCell(ExcelHelper.GetColIndexByLetter("AC")).SetCellValue((double)(this._currentInfo.Invoices[i].Amount ?? 0));
                //备注
                sheet.GetRow(index + i).GetCell(ExcelHelper.GetColIndexByLetter("AG")).SetCellValue(this._currentInfo.Invoices[i].Remarks);
            }
            // The invoice totals row is the invoice start plus the larger of the invoice count and
            // ten. With 3 lines and 4 invoices that is 25 + 10 = row 35, and our company's details
            // go one row below it.
            lastIndex = this._currentInfo.Invoices.Count > 10 ? this._currentInfo.Invoices.Count : 10;
            index += lastIndex;
            //金额大写
            sheet.GetRow(index).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(string.Format("总金额：{0}", ExcelHelper.CurrencyToChineseUpper((decimal)(this._currentInfo.InvoiceAmount ?? 0))));
            //总金额
            sheet.GetRow(index).GetCell(ExcelHelper.GetColIndexByLetter("AG")).SetCellValue(this._currentInfo.InvoiceAmount ?? 0);
            //我方全称
            sheet.GetRow(index + 1).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(this._currentInfo.OurName);
            //联系人
            sheet.GetRow(index + 1).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(this._currentInfo.OurContacterName);
            //电话
            sheet.GetRow(index + 1).GetCell(ExcelHelper.GetColIndexByLetter("AE")).SetCellValue(this.GetOurContactInfo());
            //传真号
            sheet.GetRow(index + 1).GetCell(ExcelHelper.GetColIndexByLetter("AO")).SetCellValue(ExcelHelper.FormatFaxTelephone(this._currentInfo.OurFaxNo, string.Empty, this._currentInfo.OurFaxCountryNo));
        }

        #region Constructors

        /// <summary>
        /// The services are passed straight to the base class, and the view model is fixed in
        /// ReadOnly mode from construction.
        /// </summary>
        public ReadPaymentrecordDetailViewModel(IPaymentrecordInfoService paymentrecordInfoService, IPurchaseOrderService purchaseOrderService, ICommonParamService commonParamService, ISupplierInfoService supplierInfoService)
            : base(paymentrecordInfoService, purchaseOrderService, commonParamService, supplierInfoService)
        {
            this.DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }

        #endregion

        #region Properties

        /// <summary>
        /// 修改权限
        /// </summary>
        public bool CanModify => true;

        #endregion

        #region Override Methods
        /// <summary>
        /// Returns at once when a record is already loaded, so a repeated call leaves the current
        /// record and the collection view unchanged. Otherwise the list manager's
        /// InfoCollectionView is stored before base.InitRead runs.
        /// </summary>
        public override void InitRead(object obj)
        {
            if (this._currentInfo != null)
            {
                return;
            }
            this._infoCollectionView = ClassFactory.GetInstance<IPaymentrecordListManagerViewModel>().InfoCollectionView;
            base.InitRead(obj);
        }

        /// <summary>
        /// obj must be a non-null PaymentrecordInfo, which is updated in place and returned. Lines,
        /// invoices and attachments are fetched by BillNo only when FK_SUPPLIER_NO is set. Contacts
        /// are fetched by the supplier's Id only when the supplier number matches a supplier. A
        /// property-change notice is raised for each filled member.
        /// </summary>
        public object GetRelativeEntity(object obj)
        {
            var current = obj as PaymentrecordInfo;

            if (current.FK_SUPPLIER_NO != null)
            {
                ///获取供应商主信息
                current.SupplierInfo = SupplierInfoService.GetSupplierBySupplierNo(current.FK_SUPPLIER_NO);
                if (current.SupplierInfo != null)
                {
                    current.SupplierInfo.ContacterInfos = SupplierInfoService.getMainContacterInfos(current.SupplierInfo.Id).ToList();
                }

                ///获取明细信息		
                current.Records = _paymentrecordInfoService.GetRecordInfoOfPaymentsByBillNo(current.BillNo);
                current.Invoices = _paymentrecordInfoService.GetInvoiceInfoOfPaymentByBillNo(current.BillNo);
                current.AttachmentInfos = _paymentrecordInfoService.GetAttachmentInfoByBillNo(current.BillNo);
                this.NotifyOfPropertyChange(() => current.Records);
                this.NotifyOfPropertyChange<IList<AttachmentInfoOfBill>>(() => current.AttachmentInfos);
                this.NotifyOfPropertyChange(() => current.Invoices);
                this.NotifyOfPropertyChange<SupplierInfo>(() => current.SupplierInfo);
            }
            return current;
        }

        /// <summary>
        /// The list's rows hold only the supplier's numbers and the orders' numbers, so the read
        /// screen fetches the supplier (its name is what 付款汇总 filters by), lines, invoices and
        /// attachments.
        /// </summary>
        public override void LoadRelativeEntity(object obj, Action requestCompleted = null)
        {
            // GetRelativeEntity runs synchronously first. By the time the base load starts and its
            // callback fires, the related lists are already on the record.
            GetRelativeEntity(obj);
            base.LoadRelativeEntity(obj, requestCompleted);
        }

        public override void Modify()
        {
            // A single line with no BillNo is the display placeholder added by InitDetail. It is
            // removed before the record opens in Modify mode, so the edit screen starts with an
            // empty line list.
            if (this.CurrentInfo.Records?.Count == 1 && string.IsNullOrEmpty(this.CurrentInfo.Records.First().BillNo))
            {
                this.CurrentInfo.Records.Clear();
            }
            ViewManager.ShowDetail<IPaymentrecordDetailViewModel>(DetailViewModelMode.Modify, this._currentInfo);
        }

        public override void LoadReadOnlyInfo(object info)
        {
            base.LoadReadOnlyInfo(info);
            // Both totals are reset to 0 before InitDetail sums them from the newly loaded lists.
            this.CurrentInfo.PreviewAmount = 0;
            this.CurrentInfo.InvoiceAmount = 0;
            this.InitDetail();
        }

        /// <summary>
        /// 重新计算预览金额（对账单金额）和发票金额
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            InitDetail();
            // After the totals are recomputed, a CanModify change is raised so that bound controls
            // refresh.
            this.NotifyCurrentChanged();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Raises only CanModify and does not call the base implementation. CanModify is always
        /// true, so this notice only makes bindings read it again.
        /// </summary>
        public override void NotifyCurrentChanged()
        {
            //修改
            this.NotifyOfPropertyChange<bool>(() => CanModify);
        }

        /// <summary>
        /// 判断发票是否为空
        /// </summary>
        /// <param name="invoiceInfoOfPayment"></param>
        /// <returns></returns>
        private bool InvoicesIsNull(InvoiceInfoOfPayment invoiceInfoOfPayment)
        {
            // An invoice counts as blank when it is null or when all its fields are empty. That
            // means no number, amount, type, tax rate or remarks, and a receive date that is null
            // or DateTime.MinValue.
            if (invoiceInfoOfPayment == null || (invoiceInfoOfPayment.InvoiceNo.IsNullOrEmpty() && invoiceInfoOfPayment.Amount == null && invoiceInfoOfPayment.InvoiceType.IsNullOrEmpty() && invoiceInfoOfPayment.TaxRate == null && (invoiceInfoOfPayment.ReceiveDate == null || invoiceInfoOfPayment.ReceiveDate == DateTime.MinValue) && invoiceInfoOfPayment.Remarks.IsNullOrEmpty()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断结算单信息是否为空
        /// </summary>
        /// <param name="recordInfoOfPayment"></param>
        /// <returns></returns>
        private bool RecordInfoIsNull(RecordInfoOfPayment recordInfoOfPayment)
        {
            // A line counts as blank when it is null or has no BillNo. Its other fields are not
            // checked.
            if (recordInfoOfPayment == null || recordInfoOfPayment.BillNo.IsNullOrEmpty())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 计算预览金额（对账单金额）和发票金额
        /// </summary>
        private void InitDetail()
        {
            // After this method, both lists always hold at least one entry. A null list, an empty
            // list, or a list whose first entry is blank becomes a single placeholder. Only the
            // first entry is tested, so a blank first row replaces the whole list, including later
            // rows that have data.
            if (this.CurrentInfo.Records == null)
            {
                this.CurrentInfo.Records = new List<RecordInfoOfPayment>
                {
                    new RecordInfoOfPayment()
                };
            }
            if (this.CurrentInfo.Records != null && this.RecordInfoIsNull(this.CurrentInfo.Records.FirstOrDefault()))
            {
                this.CurrentInfo.Records.Clear();
                this.CurrentInfo.Records.Add(new RecordInfoOfPayment());
            }
            if (this.CurrentInfo.Records != null && this.CurrentInfo.Records.Any())
            {
                // Sums PaymentAmount over all lines and skips nulls. For example, 100, null and 50
                // give 150, and a lone placeholder gives 0.
                this.CurrentInfo.PreviewAmount = (double?)this.CurrentInfo.Records.Sum(item => item.PaymentAmount);
            }
            if (this.CurrentInfo.Invoices == null)
            {
                this.CurrentInfo.Invoices = new List<InvoiceInfoOfPayment>
                {
                    new InvoiceInfoOfPayment()
                };
            }
            if (this.CurrentInfo.Invoices != null && this.InvoicesIsNull(this.CurrentInfo.Invoices.FirstOrDefault()))
            {
                this.CurrentInfo.Invoices.Clear();
                this.CurrentInfo.Invoices.Add(new InvoiceInfoOfPayment());
            }
            if (this.CurrentInfo.Invoices != null && this.CurrentInfo.Invoices.Any())
            {
                // Invoices follow the same rule: InvoiceAmount is the sum of the non-null Amount
                // values, or 0 when there is only the placeholder.
                this.CurrentInfo.InvoiceAmount = (double?)this.CurrentInfo.Invoices.Sum(item => item.Amount);
            }
        }

        public override void Copy()
        {
            // base.Copy runs first. Then a lone blank invoice and a lone line without a BillNo,
            // the placeholders from InitDetail, are cleared so the new record starts with empty
            // lists. The record is then shown in New mode.
            base.Copy();
            if (this.CurrentInfo.Invoices != null && this.CurrentInfo.Invoices.Count == 1 && this.InvoicesIsNull(this.CurrentInfo.Invoices.FirstOrDefault()))
            {
                this.CurrentInfo.Invoices.Clear();
            }
            if (this.CurrentInfo.Records?.Count == 1 && string.IsNullOrEmpty(this.CurrentInfo.Records.First().BillNo))
            {
                this.CurrentInfo.Records.Clear();
            }
            ViewManager.ShowDetail<IPaymentrecordDetailViewModel>(DetailViewModelMode.New, this._currentInfo);
        }

        /// <summary>
        /// Opens a read-only modal for SupplierInfo. GetRelativeEntity loads it only when the
        /// record has a supplier number that matches a supplier.
        /// </summary>
        public virtual void ReadSupplier()
        {
            //打开模态框展示SupplierInfo
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.ReadOnly, this._currentInfo.SupplierInfo);
        }

        public void GetSupplierPayInfo()
        {
            // Opens the "PaymentrecordAggregate" report from this module, passing this view and
            // the current supplier.
            ClassFactory.GetInstance<IReportBuilder>().OpenReportFromModule(this.SelfView, "PaymentrecordAggregate", this.CurrentInfo.SupplierInfo);
        }

        #endregion
    }
}
