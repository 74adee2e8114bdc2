/*
 * Shows a stock-check bill read-only, together with a header image while the check is running,
 * New, Copy and Modify availability that depends on its state, and export into an Excel template.
 * InitRead borrows the check list manager's collection view once. NotifyCurrentChanged re-raises
 * every status-derived property whenever another bill becomes current. The check status drives
 * behaviour throughout: a started check can be modified, while a finished one can be copied or
 * followed by a new bill. The export writes the header cells, then one row per product with
 * system, actual and profit/loss quantities and a result label, then the remarks and contact below
 * the items.
 */
using System.Linq.Expressions;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme;
using Quabevo.View.Interface.WarehouseBill;
using NPOI.SS.UserModel;

using System;
using System.Windows;


namespace Quabevo.View.WarehouseBill.ViewModels
{
    internal class ReadCheckWarehouseBillDetailViewModel : CheckWarehouseBillDetailViewModel, IReadCheckWarehouseBillDetailViewModel
    {
        public ReadCheckWarehouseBillDetailViewModel()
        {
            DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }

        //盘点单状态图片 盘点状态：1-盘点结束 0-盘点中 
        public virtual string HeaderImage
        {
            get
            {
                // No bill, or any status other than Start, gives an empty string, so no image is
                // shown. Only a running check gets the pack URI of the checking image.
                if (CurrentInfo == null || CurrentInfo.CheckStatus != CheckWarehouseStatus.Start)
                {
                    return string.Empty;
                }

                return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/warehouseChecking.png";
            }
        }

        //初始化加载方式
        public override void InitRead(object obj)
        {
            // Returns early once a bill is loaded. The collection view is set before base.InitRead
            // runs.
            if (CurrentInfo != null)
                return;
            InfoCollectionView = ClassFactory.GetInstance<ICheckWarehouseBillListManagerViewModel>().InfoCollectionView;
            base.InitRead(obj);
        }

        //重写当前信息被改变的方法
        public override void NotifyCurrentChanged()
        {
            // Base handling runs first. Bindings are then told to re-read HeaderImage and the
            // three Can properties, since all of them depend on the check status of the new
            // current bill.
            base.NotifyCurrentChanged();
            NotifyOfPropertyChange(() => HeaderImage);
            NotifyOfPropertyChange(() => CanModify);
            NotifyOfPropertyChange(() => CanCopy);
            NotifyOfPropertyChange(() => CanNew);
        }

        #region 操作

        /// <summary>
        /// 是否可修改
        /// </summary>
        public bool CanModify
        {
            // Modify is available only while the check status is Start. CurrentInfo is read
            // directly here, so a loaded bill is needed.
            get { return CurrentInfo.CheckStatus == CheckWarehouseStatus.Start; }
        }

        [Authority(Module = ModuleAuthority.CheckWarehouseBillModify)]
        public override void Modify()
        {
            ViewManager.ShowDetail<ICheckWarehouseBillDetailViewModel>(DetailViewModelMode.Modify, CurrentInfo);
        }

        /// <summary>
        /// 是否可新建
        /// </summary>
        public bool CanNew
        {
            // New and Copy both need the status Finish, the opposite of CanModify, so Modify is
            // never enabled together with New or Copy.
            get { return CurrentInfo.CheckStatus == CheckWarehouseStatus.Finish; }
        }

        [Authority(Module = ModuleAuthority.CheckWarehouseBillNew)]
        public void New()
        {
            // The action stops if either limit is exceeded. Because of the ||, the second limit is
            // only queried when the first is not over, and both checks run before
            // ViewHelper.IsCheckBillFinished.
            if (IsOverLimit(QuabevoCheckLimitRequestInfo.ParamModule.CheckWarehouseBill) || IsOverLimit(QuabevoCheckLimitRequestInfo.ParamModule.CheckStartWarehouseBill))
            {
                return;
            }

            ViewHelper.IsCheckBillFinished(this, () => ViewManager.ShowDetail<ICheckWarehouseBillDetailViewModel>(DetailViewModelMode.New));
        }

        /// <summary>
        /// 是否可以复制
        /// </summary>
        public bool CanCopy
        {
            get { return CurrentInfo.CheckStatus == CheckWarehouseStatus.Finish; }
        }

        [Authority(Module = ModuleAuthority.CheckWarehouseBillNew)]
        public override void Copy()
        {
            // These are the same two limit checks as in New, in the same order, so Copy is refused
            // under the same limits.
            if (IsOverLimit(QuabevoCheckLimitRequestInfo.ParamModule.CheckWarehouseBill) || IsOverLimit(QuabevoCheckLimitRequestInfo.ParamModule.CheckStartWarehouseBill))
            {
                return;
            }

            ViewHelper.IsCheckBillFinished(this, () =>
                                     {
                                         // base.Copy runs first, so the New-mode detail is opened
                                         // with CurrentInfo as left by the copy.
                                         base.Copy();
                                         ViewManager.ShowDetail<ICheckWarehouseBillDetailViewModel>(DetailViewModelMode.New, CurrentInfo);
                                     });
        }

        #endregion

        #region 文件导出

        public override string ExportExcelTemplatePath
        {
            get { return string.Format("{0}\\盘点单导出模板.xls", ExcelHelper.TemplatePath); }
        }

        public override string ExportExcelDefaultName
        {
            get { return string.Format("盘点单-{0}-{1}", CurrentInfo.BillNo, DateTime.Now.ToString("yyyyMMdd")); }
        }

        public override void ExportToExcel(IWorkbook template)
        {
            template.SetSheetName(0, CurrentInfo.BillNo);
            var sheet = template.GetSheetAt(0);
            var row = sheet.GetRow(0);
            // The header layout differs from the allocate export: the bill number and check date
            // go to column Y. Row index 3, column F gets a text status: the in-progress label for
            // Start, and the finished label for any other status.
            row.GetCell(ExcelHelper.GetColIndexByLetter("Y")).SetCellValue(CurrentInfo.BillNo);

            row = sheet.GetRow(1);
            row.GetCell(ExcelHelper.GetColIndexByLetter("Y")).SetCellValue(ExcelHelper.FormatDateTime(CurrentInfo.CheckDate));

            row = sheet.GetRow(3);
            row.GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(CurrentInfo.CheckStatus == CheckWarehouseStatus.Start ? "盘点中" : "盘点结束");

            const int start = 6;
            var totalAmount = new decimal(0);
            for (var i = 0; i < CurrentInfo.UIProdInfos.Count; i++)
            {
                // The row scheme matches the allocate export: ten prepared item rows from index 6,
                // with the row at index 6 copied for the eleventh item onward.
                if (i > 9)
                    sheet.GetRow(start).CopyRowTo(start + i);
                row = sheet.GetRow(start + i);
                row.GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                row.GetCell(ExcelHelper.GetColIndexByLetter("D")).SetCellValue(CurrentInfo.UIProdInfos[i].ProdCustomNo);
                row.GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(CurrentInfo.UIProdInfos[i].ProdName);
                row.GetCell(ExcelHelper.GetColIndexByLetter("L")).SetCellValue(CurrentInfo.UIProdInfos[i].DescItem);
                row.GetCell(ExcelHelper.GetColIndexByLetter("R")).SetCellValue(CurrentInfo.UIProdInfos[i].Unit);
                decimal? systemQuantity = CurrentInfo.UIProdInfos[i].SystemQuantity;
                // The system, actual and profit/loss quantities go to columns T, W and Z as text
                // through ConvertToString, so a null quantity leaves the cell empty.
                row.GetCell(ExcelHelper.GetColIndexByLetter("T")).SetCellValue(ConvertToString(systemQuantity));
                decimal? actualQuantity = CurrentInfo.UIProdInfos[i].ActualQuantity;
                row.GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(ConvertToString(actualQuantity));
                //盈亏数量
                decimal? profitLossQuantity = CurrentInfo.UIProdInfos[i].ProfitLossQuantity;
                row.GetCell(ExcelHelper.GetColIndexByLetter("Z")).SetCellValue(ConvertToString(profitLossQuantity));
                //盘后状态
                String type = String.Empty;
                var result = CurrentInfo.UIProdInfos[i].CheckResult;
                // CheckResult is mapped by its sign: 0 gives 正常, a positive value gives 盘盈, and a
                // negative one gives 盘亏. For example, 3 yields 盘盈 and -2 yields 盘亏, while no value
                // leaves column AC empty.
                if (result.HasValue)
                {
                   var checkResult = CurrentInfo.UIProdInfos[i].CheckResult.Value;
                   if (checkResult == 0)
                   {
                       type = "正常";
                   }
                   else if (checkResult > 0)
                   {
                       type = "盘盈";
                   }
                   else
                   {
                       type = "盘亏";
                   }
                }
                row.GetCell(ExcelHelper.GetColIndexByLetter("AC")).SetCellValue(type);
                row.GetCell(ExcelHelper.GetColIndexByLetter("AE")).SetCellValue(CurrentInfo.UIProdInfos[i].Remarks);
                totalAmount += CurrentInfo.UIProdInfos[i].Amount;
            }
            // The trailing rows sit below at least ten item rows. With 8 items, index is 16, so
            // the remarks go to row 17 and the contact to row 20. With 12 items, index is 18,
            // giving rows 19 and 22.
            var itemRowCount = CurrentInfo.UIProdInfos.Count > 10 ? CurrentInfo.UIProdInfos.Count : 10;
            var index = start + itemRowCount;

            row = sheet.GetRow(index + 1);
            row.GetCell(ExcelHelper.GetColIndexByLetter("J")).SetCellValue(CurrentInfo.Remarks);
            // NPOI row Height is in twentieths of a point, so 400 makes the remarks row 20 points
            // tall.
            sheet.GetRow(index + 1).Height = 400;

            row = sheet.GetRow(index + 4);
            row.GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(CurrentInfo.OurContacterName);
        }

        /// <summary>
        /// Returns an empty string for null, and otherwise the decimal formatted with the current
        /// culture.
        /// </summary>
        private string ConvertToString(decimal? value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            return value.Value.ToString();
        }

        #endregion
    }
}
