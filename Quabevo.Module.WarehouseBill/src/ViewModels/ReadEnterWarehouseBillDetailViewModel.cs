/*
 * Read-mode detail view for an enter-warehouse bill. It shows the current bill and navigates from
 * it to the list manager, the modify and copy editors, a read-only supplier dialog and an
 * out-warehouse bill seeded from it. ExportToExcel fills a workbook built from the template named
 * by ExportExcelTemplatePath: header fields first, then one row per product line, then totals and
 * footer rows placed below however many product rows were written. The export reads the bill
 * through _currentInfo, so it needs a loaded bill.
 */
using System;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Module.Interface.WarehouseBill.Repositories;
using Quabevo.Module.Interface.WarehouseBill.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using NPOI.SS.UserModel;

namespace Quabevo.Module.WarehouseBill.ViewModels
{
    internal class ReadEnterWarehouseBillDetailViewModel : EnterWarehouseBillDetailViewModel,
        IReadEnterWarehouseBillDetailViewModel
    {
        /// <summary>
        /// 导出excel时的模板路径
        /// </summary>
        public override string ExportExcelTemplatePath
        {
            // The template lives under ExcelHelper.TemplatePath, joined with a backslash
            // separator.
            get { return string.Format("{0}\\采购入库单导出模板.xls", ExcelHelper.TemplatePath); }
        }

        /// <summary>
        /// 导出excel时，默认的excel名称
        /// </summary>
        public override string ExportExcelDefaultName
        {
            // The name combines the current bill number with today's date formatted as yyyyMMdd.
            get { return string.Format("采购入库单-{0}-{1}", CurrentInfo.BillNo, DateTime.Now.ToString("yyyyMMdd")); }
        }

        /// <summary>
        /// Cells are located by column letter through ExcelHelper and written with no null checks,
        /// so the template must already contain every row and cell touched here.
        /// </summary>
        public override void ExportToExcel(IWorkbook template)
        {
            // The first sheet is renamed to the bill number before it is filled.
            template.SetSheetName(0, _currentInfo.BillNo);
            ISheet sheet = template.GetSheetAt(0);
            sheet.GetRow(0).GetCell(ExcelHelper.GetColIndexByLetter("AP")).SetCellValue(_currentInfo.BillNo);//单号
            sheet.GetRow(1).GetCell(ExcelHelper.GetColIndexByLetter("AP")).SetCellValue(ExcelHelper.FormatDateTime(_currentInfo.EnterDate));
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(_currentInfo.SupplierName);//单位名称
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(_currentInfo.SupplierContacterName);//联系人
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("AE")).SetCellValue(GetSupplierContactInfo());//联系方式

            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("AO")).SetCellValue(ExcelHelper.FormatFaxTelephone(_currentInfo.SupplierFaxNo, string.Empty, _currentInfo.SupplierFaxCountryNo));//传真
            // Row indices are zero-based, so product lines begin on the seventh sheet row.
            int cellStart = 6;//产品所在的初始行
            decimal sum = 0;//总价
            for (int i = 0; i < _currentInfo.UIProdInfos.Count; i++)
            {
                // The template is laid out for ten product rows (indices 6 to 15). From the
                // eleventh product on, row 6 is copied to index 6+i, so the new line has the same
                // cells and formatting before it is filled.
                if (i > 9)
                {
                    sheet.GetRow(cellStart).CopyRowTo(cellStart + i);
                }
                sheet.GetRow(cellStart + i).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);//序号
                sheet.GetRow(cellStart + i).GetCell(ExcelHelper.GetColIndexByLetter("D")).SetCellValue(_currentInfo.UIProdInfos[i].ProdName);//品名
                sheet.GetRow(cellStart + i).GetCell(ExcelHelper.GetColIndexByLetter("K")).SetCellValue(_currentInfo.UIProdInfos[i].DescItem);//规格
                sheet.GetRow(cellStart + i).GetCell(ExcelHelper.GetColIndexByLetter("R")).SetCellValue(_currentInfo.UIProdInfos[i].Unit);//单位
                // Quantity and UnitPrice are read through .Value, so a product line with either
                // one missing throws InvalidOperationException and stops the export.
                sheet.GetRow(cellStart + i).GetCell(ExcelHelper.GetColIndexByLetter("T")).SetCellValue(_currentInfo.UIProdInfos[i].Quantity.Value);//数量
                sheet.GetRow(cellStart + i).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue((double)_currentInfo.UIProdInfos[i].UnitPrice.Value);//单价
                // A missing deduction is written as 0.
                sheet.GetRow(cellStart + i).GetCell(ExcelHelper.GetColIndexByLetter("AA")).SetCellValue(_currentInfo.UIProdInfos[i].DeductAmount.HasValue ? (double)_currentInfo.UIProdInfos[i].DeductAmount.Value : 0);//扣罚
                sheet.GetRow(cellStart + i).GetCell(ExcelHelper.GetColIndexByLetter("AE")).SetCellValue((double)_currentInfo.UIProdInfos[i].Amount);//金额
                sheet.GetRow(cellStart + i).GetCell(ExcelHelper.GetColIndexByLetter("AI")).SetCellValue(_currentInfo.UIProdInfos[i].Remarks);//备注
                // The total adds up each line's Amount as stored; it is not recomputed from
                // quantity and unit price.
                sum += _currentInfo.UIProdInfos[i].Amount;
            }
            // Totals go below at least ten product rows. For example, 3 products put them at row
            // 16, and 12 products put them at row 18.
            int productRows = _currentInfo.UIProdInfos.Count > 10 ? _currentInfo.UIProdInfos.Count : 10;
            cellStart += productRows;
            sheet.GetRow(cellStart).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(string.Format("总金额：{0}", ExcelHelper.CurrencyToChineseUpper(sum)));//总价中文显示
            sheet.GetRow(cellStart).GetCell(ExcelHelper.GetColIndexByLetter("AE")).SetCellValue((double)sum);

            // Footer rows are offsets from the totals row, so they move down with any extra
            // product lines.
            sheet.GetRow(cellStart + 2).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(_currentInfo.EnterFormatAddress);//入库地点
            sheet.GetRow(cellStart + 2).GetCell(ExcelHelper.GetColIndexByLetter("AI")).SetCellValue(_currentInfo.ProjectName);//项目名称
            sheet.GetRow(cellStart + 3).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(_currentInfo.Remarks);//备注信息

            sheet.GetRow(cellStart + 6).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(_currentInfo.OurName);//单位名称
            sheet.GetRow(cellStart + 6).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(_currentInfo.OurContacterName);//联系人
            sheet.GetRow(cellStart + 6).GetCell(ExcelHelper.GetColIndexByLetter("AE")).SetCellValue(GetOurContactInfo());//联系方式
            sheet.GetRow(cellStart + 6).GetCell(ExcelHelper.GetColIndexByLetter("AO")).SetCellValue(ExcelHelper.FormatFaxTelephone(_currentInfo.OurFaxNo, string.Empty, _currentInfo.OurFaxCountryNo));//传真
        }

        public ReadEnterWarehouseBillDetailViewModel(IWarehouseBillRepository repository)
            : base(repository)
        {
            // The mode is fixed to Read at construction.
            DetailViewModelMode = DetailViewModelMode.Read;
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Raises the current-item change again, so bindings refresh each time the view is
            // shown.
            NotifyCurrentChanged();
        }

        public override void InitRead(object obj)
        {
            // Once a bill is loaded, later calls keep it and do not reload.
            if (_currentInfo != null) return;
            // The list manager's collection view is assigned before base.InitRead runs.
            _infoCollectionView = IocApp.Get<IEnterWarehouseBillListManagerViewModel>().InfoCollectionView;
            base.InitRead(obj);
        }

        public override void BackListManager()
        {
            // The view closes itself first, then the list manager is shown in the same container.
            TryClose();
            ContainerViewModel.ShowScreenInMe(IocApp.Get<IEnterWarehouseBillListManagerViewModel>());
        }

        public override void Modify()
        {
            // Opens the editable detail view in Modify mode on the same bill object.
            ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.Modify, _currentInfo, null);
        }

        public void Copy()
        {
            ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.Copy, _currentInfo, null);
        }

        public override bool IsDisplayOpenRelevantBill
        {
            // True only when a bill is loaded and it has a superior bill to open.
            get { return CurrentInfo != null && CurrentInfo.SuperiorInfo != null; }
        }

        /// <summary>
        /// 查看供方信息
        /// </summary>
        public virtual void ReadSupplier()
        {
            // Shows the bill's supplier in a read-only dialog.
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.Read, _currentInfo.SupplierInfo, null);
        }

        /// <summary>
        /// 生成出库单
        /// </summary>
        public void EnterWarehouse()
        {
            // Nothing happens when no bill is loaded.
            if (CurrentInfo == null)
            {
                return;
            }
            // Opens the out-warehouse bill detail in Copy mode, seeded from the current bill.
            ViewManager.ShowDetail<IOutWarehouseBillDetailViewModel>(DetailViewModelMode.Copy, CurrentInfo, null);
        }
    }
}
