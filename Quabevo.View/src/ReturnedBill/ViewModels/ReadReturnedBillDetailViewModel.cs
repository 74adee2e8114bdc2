/*
 * Backs the read-only screen for one returned bill. It loads the bill once and keeps the list
 * manager's collection view. From there the user can open the bill's supplier, switch to the
 * editing screen, copy the bill into a new one, or export it to an Excel template.
 * LoadRelativeEntity fetches related data through the service and reassigns CurrentInfo before
 * handing over to the base. ExportToExcel needs _currentInfo loaded; it writes header cells, then
 * one row per line from row index 11, then a totals row and our party's row placed after the
 * lines.
 */
using System;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Returned;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;
using Quabevo.View.Interface.ReturnedBill;
using Quabevo.View.Interface.Receiver;
using NPOI.SS.UserModel;

namespace Quabevo.View.ReturnedBill.ViewModels
{
    /// <summary>
    /// 只读退货单从表的Detail窗体的ViewModel
    /// </summary>
    internal class ReadReturnedBillDetailViewModel : ReturnedBillDetailViewModel, IReadReturnedBillDetailViewModel
    {
        #region 公开

        /// <summary>
        /// 是否需要显示关联有明细
        /// </summary>
        public override bool IsDisplayOpenRelevantBill
        {
            // True only once a bill is loaded and that bill has a superior bill; being computed,
            // bindings see a new value only when OnActivate raises the notification.
            get { return CurrentInfo != null && CurrentInfo.SuperiorInfo != null; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="returnedBillInfoService">退货单服务</param>
        /// <param name="supplierInfoService">供应商服务</param>
        /// <param name="commonParamService">公共服务</param>
        public ReadReturnedBillDetailViewModel(
            IReturnedBillInfoService returnedBillInfoService,
            ISupplierInfoService supplierInfoService,
            ICommonParamService commonParamService)
            : base(returnedBillInfoService, supplierInfoService, commonParamService)
        {
            // Set in the constructor, so every instance starts read-only, including
            // OnlyReadReturnedBillDetailViewModel, which adds nothing to it.
            DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }

        /// <summary>
        /// 编辑（加载）
        /// </summary>
        /// <param name="obj">要编辑的对象</param>
        public override void InitRead(object obj)
        {
            // A second call on the same instance keeps the bill already shown and skips reloading.
            if (_currentInfo != null)
            {
                return;
            }

            // Takes the collection view from the list manager resolved through ClassFactory; it is
            // assigned before base.InitRead runs.
            _infoCollectionView = ClassFactory.GetInstance<IReturnedBillListManagerViewModel>().InfoCollectionView;

            base.InitRead(obj);
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // Re-raises the computed property so bindings re-read it each time the screen is
            // activated.
            NotifyOfPropertyChange(() => IsDisplayOpenRelevantBill);
        }

        /// <summary>
        /// 打开关联明细
        /// </summary>
        /// <param name="obj"></param>
        public object GetRelativeEntity(object obj)
        {
            // obj is cast with as, so anything other than a ReturnedBillInfo reaches the service
            // as null.
            return _returnedBillInfoService.GetRelativeEntity(obj as ReturnedBillInfo);
        }

        /// <summary>
        /// The list's rows hold no supplier, so the read screen fetches the slip's supplier, lines,
        /// attachments and receipt.
        /// </summary>
        public override void LoadRelativeEntity(object obj, Action requestCompleted = null)
        {
            GetRelativeEntity(obj);
            // The fetch fills the bill in place; it goes through CurrentInfo again, so the attachment list shows what it fetched.
            CurrentInfo = (ReturnedBillInfo)obj;
            base.LoadRelativeEntity(obj, requestCompleted);
        }

        /// <summary>
        /// 查看供应商
        /// </summary>
        public virtual void ReadSupplier()
        {
            // Opens a read-only supplier dialog on the loaded bill's SupplierInfo; _currentInfo
            // must be loaded first.
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.ReadOnly, _currentInfo.SupplierInfo);
        }

        /// <summary>
        /// 修改
        /// </summary>
        public override void Modify()
        {
            // Opens the editable detail screen on the same bill instead of changing this screen's
            // mode.
            var currentInfo = GetCurrentInfo();
            ViewManager.ShowDetail<IReturnedBillDetailViewModel>(DetailViewModelMode.Modify, currentInfo);
        }

        /// <summary>
        /// 复制（新建有默认值的表头）
        /// </summary>
        public override void Copy()
        {
            base.Copy();

            // After the base copy, this view and the current bill go to the receiver bill manager,
            // which creates the new returned bill.
            var currentInfo = GetCurrentInfo();
            ClassFactory.GetInstance<IContainerReceiverBillManagerViewModel>()
                .CreateReturnedBill(SelfView, currentInfo);
        }

        /// <summary>
        /// 退货单导出到excel
        /// </summary>
        public override string ExportExcelTemplatePath
        {
            // Joins ExcelHelper.TemplatePath and the fixed template file name with a backslash.
            get { return string.Format("{0}\\退货单导出模板.xls", ExcelHelper.TemplatePath); }
        }

        /// <summary>
        /// 退货单的导出文件的默认文件名--退货单-【退货单编号】-【日期】.xls
        /// </summary>
        public override string ExportExcelDefaultName
        {
            get
            {
                // Bill number, then today's date as yyyyMMdd; bill number B7 gives 退货单-B7-
                // followed by the eight date digits.
                return string.Format("退货单-{0}-{1}",
                    CurrentInfo.BillNo,
                    DateTime.Now.ToString("yyyyMMdd"));
            }
        }

        /// <summary>
        /// 退货单导出到excel
        /// </summary>
        /// <param name="template"></param>
        public override void ExportToExcel(IWorkbook template)
        {
            // Sheet 0 is renamed to the bill number, and every cell below is written on that
            // sheet.
            template.SetSheetName(0, _currentInfo.BillNo);

            var sheet = template.GetSheetAt(0);

            // Header cells sit at fixed zero-based rows and at column letters turned into indexes;
            // the template must already define these rows and cells.
            sheet.GetRow(0).GetCell(ExcelHelper.GetColIndexByLetter("AS")).SetCellValue(_currentInfo.BillNo);
            sheet.GetRow(1).GetCell(ExcelHelper.GetColIndexByLetter("AS")).SetCellValue(ExcelHelper.FormatDateTime(_currentInfo.ReturnedDate));

            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(_currentInfo.SupplierName);
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("AA")).SetCellValue(_currentInfo.SupplierContacterName);
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("AL")).SetCellValue(GetSupplierContactInfo());
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("AU")).SetCellValue(ExcelHelper.FormatFaxTelephone(_currentInfo.SupplierFaxNo, string.Empty, _currentInfo.SupplierFaxCountryNo));

            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(_currentInfo.ReturnedReason);
            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("V")).SetCellValue(_currentInfo.ReturnedMode);
            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("AI")).SetCellValue(_currentInfo.ReturnedDescription);
            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("AU")).SetCellValue(_currentInfo.ProjectName);

            sheet.GetRow(6).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(_currentInfo.Remarks);


            // Index 11 is the first line row. The template supplies ten line rows, 11 to 20.
            var templateRowIndex = 11;

            var allAmountAndRate = new decimal();
            for (var i = 0; i < _currentInfo.UIProdInfos.Count; i++)
            {
                // Lines after the tenth reuse row 11's layout; with 12 lines, i = 10 and 11 copy
                // row 11 to rows 21 and 22.
                if (i > 9)
                {
                    var sourceRow = sheet.GetRow(templateRowIndex);
                    sourceRow.CopyRowTo(templateRowIndex + i);
                    var destinationRow = sheet.GetRow(templateRowIndex + i);

                    destinationRow.GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                }

                // Column B holds the one-based line number, so the first line shows 1.
                sheet.GetRow(templateRowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                sheet.GetRow(templateRowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("D")).SetCellValue(_currentInfo.UIProdInfos[i].ProdCustomNo);
                sheet.GetRow(templateRowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(_currentInfo.UIProdInfos[i].ProdName);
                sheet.GetRow(templateRowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("O")).SetCellValue(_currentInfo.UIProdInfos[i].DescItem);
                sheet.GetRow(templateRowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("V")).SetCellValue(_currentInfo.UIProdInfos[i].Unit);
                sheet.GetRow(templateRowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("X")).SetCellValue((double)_currentInfo.UIProdInfos[i].Quantity.Value);
                sheet.GetRow(templateRowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("AB")).SetCellValue(_currentInfo.UIProdInfos[i].UnitPrice.HasValue ? (double)_currentInfo.UIProdInfos[i].UnitPrice.Value : 0);
                // A missing unit price or deduction is written as 0, so the cell is never empty.
                // Quantity is read with .Value, so each item must have it set.
                sheet.GetRow(templateRowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("AF")).SetCellValue(_currentInfo.UIProdInfos[i].DeductAmount.HasValue ? (double)_currentInfo.UIProdInfos[i].DeductAmount.Value : 0);
                sheet.GetRow(templateRowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("AJ")).SetCellValue((double)_currentInfo.UIProdInfos[i].Amount);
                sheet.GetRow(templateRowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("AO")).SetCellValue(_currentInfo.UIProdInfos[i].ReturnedReason);
                sheet.GetRow(templateRowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("AV")).SetCellValue(_currentInfo.UIProdInfos[i].Remarks);


                // Running total of the line amounts, written later in the totals row.
                allAmountAndRate= allAmountAndRate+_currentInfo.UIProdInfos[i].Amount;
            }

            // The totals row comes after the ten template rows, or after all line rows when there
            // are more than ten. Three lines put it at row 21, and twelve lines at row 23.
            var forRealUsedTemplateRowCount = _currentInfo.UIProdInfos.Count > 10
                ? _currentInfo.UIProdInfos.Count
                : 10;
            templateRowIndex = templateRowIndex + forRealUsedTemplateRowCount;

            // The total appears twice: in column B as words from
            // ExcelHelper.CurrencyToChineseUpper, and in AJ as a number under the line amounts.
            sheet.GetRow(templateRowIndex).GetCell(ExcelHelper.GetColIndexByLetter("B"))
               .SetCellValue(
                   string.Format("总金额：{0}",
                       ExcelHelper.CurrencyToChineseUpper(allAmountAndRate)));
            sheet.GetRow(templateRowIndex).GetCell(ExcelHelper.GetColIndexByLetter("AJ")).SetCellValue((double)allAmountAndRate);

            // Our party's name, contact, contact details and fax fill the row right after the
            // totals row.
            sheet.GetRow(templateRowIndex + 1).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(_currentInfo.OurName);
            sheet.GetRow(templateRowIndex + 1).GetCell(ExcelHelper.GetColIndexByLetter("AA")).SetCellValue(_currentInfo.OurContacterName);
            sheet.GetRow(templateRowIndex + 1).GetCell(ExcelHelper.GetColIndexByLetter("AL")).SetCellValue(GetOurContactInfo());
            sheet.GetRow(templateRowIndex + 1).GetCell(ExcelHelper.GetColIndexByLetter("AU")).SetCellValue(ExcelHelper.FormatFaxTelephone(_currentInfo.OurFaxNo, string.Empty, _currentInfo.OurFaxCountryNo));
        }

        #endregion
    }
}
