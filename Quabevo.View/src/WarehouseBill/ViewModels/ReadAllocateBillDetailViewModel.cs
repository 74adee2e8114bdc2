/*
 * Shows an allocate bill read-only, writes it into an Excel template, and starts the modify,
 * delete, new and copy actions for it. The export fills fixed header cells on the template's first
 * sheet, then one row per product line from row index 6, and places the remarks and contact rows
 * below however many item rows were used. InitRead borrows the collection view of the allocate
 * list manager, and Delete also goes through that list manager, so both rely on ClassFactory
 * resolving it. Each action is gated by an Authority attribute naming its module.
 */
using System;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.WarehouseBill;
using NPOI.SS.UserModel;
using System.Windows;


namespace Quabevo.View.WarehouseBill.ViewModels
{

    internal class ReadAllocateBillDetailViewModel : AllocateBillDetailViewModel, IReadAllocateBillDetailViewModel
    {
        #region 文件导出

        public override string ExportExcelTemplatePath
        {
            get { return string.Format("{0}\\调拨单导出模板.xls", ExcelHelper.TemplatePath); }
        }

        public override string ExportExcelDefaultName
        {
            get { return string.Format("调拨单-{0}-{1}", CurrentInfo.BillNo, DateTime.Now.ToString("yyyyMMdd")); }
        }

        public override void ExportToExcel(IWorkbook template)
        {
            template.SetSheetName(0, CurrentInfo.BillNo);
            var sheet = template.GetSheetAt(0);
            var row = sheet.GetRow(0);
            // The bill number goes to column U of row index 0, and the formatted allocate date
            // goes to the same column on row index 1. The entering and outgoing store rooms share
            // row index 3.
            row.GetCell(ExcelHelper.GetColIndexByLetter("U")).SetCellValue(CurrentInfo.BillNo);

            row = sheet.GetRow(1);
            row.GetCell(ExcelHelper.GetColIndexByLetter("U")).SetCellValue(ExcelHelper.FormatDateTime(CurrentInfo.AllocateDate));

            row = sheet.GetRow(3);
            row.GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(CurrentInfo.EnterStoreRoom);
            row.GetCell(ExcelHelper.GetColIndexByLetter("R")).SetCellValue(CurrentInfo.OutStoreRoom);

            const int start = 6;
            for (var i = 0; i < CurrentInfo.UIProdInfos.Count; i++)
            {
                // Rows 6 to 15 are used as they are, so the template is taken to hold ten item
                // rows. From the eleventh item on (i = 10, row 16), the first item row at index 6
                // is copied to the new position before it is filled.
                if (i > 9)
                    sheet.GetRow(start).CopyRowTo(start + i);
                row = sheet.GetRow(start + i);
                row.GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                row.GetCell(ExcelHelper.GetColIndexByLetter("D")).SetCellValue(CurrentInfo.UIProdInfos[i].ProdCustomNo);
                row.GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(CurrentInfo.UIProdInfos[i].ProdName);
                row.GetCell(ExcelHelper.GetColIndexByLetter("L")).SetCellValue(CurrentInfo.UIProdInfos[i].DescItem);
                row.GetCell(ExcelHelper.GetColIndexByLetter("R")).SetCellValue(CurrentInfo.UIProdInfos[i].Unit);
                decimal? quantity = CurrentInfo.UIProdInfos[i].Quantity;
                // The quantity goes through ConvertToString, so a missing quantity leaves an empty
                // cell instead of a number.
                row.GetCell(ExcelHelper.GetColIndexByLetter("T")).SetCellValue(ConvertToString(quantity));
                row.GetCell(ExcelHelper.GetColIndexByLetter("V")).SetCellValue(CurrentInfo.UIProdInfos[i].Remarks);
            }
            // At least ten item rows are counted, even for shorter bills. With 4 items, index is
            // 16, so the remarks land on row 17 and the contact on row 20. With 13 items, index is
            // 19, giving rows 20 and 23.
            int itemRowCount = CurrentInfo.UIProdInfos.Count > 10 ? CurrentInfo.UIProdInfos.Count : 10;
            int index = start + itemRowCount;

            row = sheet.GetRow(index + 1);
            row.GetCell(ExcelHelper.GetColIndexByLetter("J")).SetCellValue(CurrentInfo.Remarks);
            sheet.GetRow(index + 1).Height = 400;

            row = sheet.GetRow(index + 4);
            row.GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(CurrentInfo.OurContacterName);
        }

        /// <summary>
        /// Null gives an empty string. Any other value uses decimal.ToString with the current
        /// culture's formatting.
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

        public ReadAllocateBillDetailViewModel()
        {
            // The mode is fixed at construction, so this view model always shows the bill
            // read-only. Editing happens in the separate detail opened by Modify.
            DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }

        //初始化加载方式
        public override void InitRead(object obj)
        {
            // Returns early once a bill is loaded, so a repeated InitRead keeps the current bill.
            // The list manager's collection view is assigned before base.InitRead runs.
            if (CurrentInfo != null)
                return;
            InfoCollectionView = ClassFactory.GetInstance<IAllocateBillListManagerViewModel>().InfoCollectionView;
            base.InitRead(obj);
        }

        #region 操作

        [Authority(Module = ModuleAuthority.AllocateBillModify)]
        public override void Modify()
        {
            // Opens the editable allocate detail in Modify mode with the bill shown here.
            ViewManager.ShowDetail<IAllocateBillDetailViewModel>(DetailViewModelMode.Modify, CurrentInfo);
        }

        /// <summary>
        /// 删除: the bill shown is deleted through the transfer list, then the screen goes back to it.
        /// </summary>
        [Authority(Module = ModuleAuthority.DeleteWarehouseAllocateBill)]
        public void Delete()
        {
            if (this.CurrentInfo == null) { return; }
            // Nothing happens when no bill is loaded. Otherwise the list manager is cast to its
            // concrete AllocateBillListManagerViewModel, and BackListManager is passed along as
            // the follow-up action.
            ClassFactory.GetInstance<IAllocateBillListManagerViewModel>().SaftyInvoke<AllocateBillListManagerViewModel>(x => x.Delete(this.CurrentInfo, this.BackListManager));
        }

        [Authority(Module = ModuleAuthority.AllocateBillNew)]
        public void New()
        {
            // The new-bill screen is opened only from the callback handed to
            // ViewHelper.IsCheckBillFinished, and no bill is passed to it.
            ViewHelper.IsCheckBillFinished(this, () => ViewManager.ShowDetail<IAllocateBillDetailViewModel>(DetailViewModelMode.New));
        }

        [Authority(Module = ModuleAuthority.AllocateBillNew)]
        public override void Copy()
        {
            ViewHelper.IsCheckBillFinished(this, () =>
                                     {
                                         // base.Copy runs before the detail opens, so the New-mode
                                         // detail receives CurrentInfo as it stands after the
                                         // copy.
                                         base.Copy();
                                         ViewManager.ShowDetail<IAllocateBillDetailViewModel>(DetailViewModelMode.New, CurrentInfo);
                                     });
        }

        #endregion
    }
}
