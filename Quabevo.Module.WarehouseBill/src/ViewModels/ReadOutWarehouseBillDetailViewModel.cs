/*
 * Shows one outbound warehouse bill in read mode and exports it into an Excel template. InitRead
 * loads the bill only once, after borrowing the collection view from the outbound bill list
 * manager. ExportToExcel writes header cells, one row per product, then a totals row and the
 * reason and remarks rows below it. Modify and Copy open the editable detail view for the same
 * bill, and BackListManager closes this screen and shows the list again.
 */
using System;
using Quabevo.Core.ViewModelComponent.Commands;
using Quabevo.Module.Interface.WarehouseBill.ViewModels;
using Quabevo.Module.Interface.WarehouseBill.Repositories;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Container;
using System.Windows;
using Quabevo.Module.Interface.WarehouseBill.Services;
using Quabevo.Module.Interface.Services;
using Quabevo.Module.Infrastructure;
using Quabevo.Module.Interface.WarehouseBill.Helper;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Infrastructure;
using NPOI.SS.UserModel;
using Quabevo.Core.Infrastructure.AppHelpers;

namespace Quabevo.Module.WarehouseBill.ViewModels
{
    /// <summary>
    /// Read-only detail view model for an outbound bill; the constructor fixes its mode to Read.
    /// </summary>
    class ReadOutWarehouseBillDetailViewModel : OutWarehouseBillDetailViewModel, IReadOutWarehouseBillDetailViewModel
    {

        #region Excel导出属性
        /// <summary>
        /// Excel模板文件的路径
        /// </summary>
        public override string ExportExcelTemplatePath
        {
            get
            {
                // The template is a .xls file inside the folder given by ExcelHelper.TemplatePath.
                return string.Format("{0}\\出库单导出模板.xls",ExcelHelper.TemplatePath);
            }
        }

        /// <summary>
        /// Excel导出文件的默认名字（不需要加后缀）
        /// </summary>
        public override string ExportExcelDefaultName
        {
            get
            {
                // The name is the bill number plus today's date in yyyyMMdd form, with no
                // extension.
                return string.Format("出库单-{0}-{1}", CurrentInfo.BillNo, DateTime.Now.ToString("yyyyMMdd"));
            }
        }

        public override void ExportToExcel(NPOI.SS.UserModel.IWorkbook template)
        {
            // Sheet 0 is both renamed to the bill number and filled, so the template must have at
            // least one sheet.
            template.SetSheetName(0, _currentInfo.BillNo); //设置标题

            //获取Excel模板的sheet
            ISheet headerSheet = template.GetSheetAt(0);

            // Cells are addressed by column letter through ExcelHelper, so moving a template
            // column means changing these letters.
            headerSheet.GetRow(0).GetCell(ExcelHelper.GetColIndexByLetter("AP")).SetCellValue(_currentInfo.BillNo);

            headerSheet.GetRow(1).GetCell(ExcelHelper.GetColIndexByLetter("AP")).SetCellValue(ExcelHelper.FormatDateTime(_currentInfo.OutDate));

            headerSheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(_currentInfo.OurName);

            headerSheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(_currentInfo.OurFormatContacterName);

            headerSheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("AE")).SetCellValue(GetOurContactInfo(null));

            headerSheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("AO")).SetCellValue(ExcelHelper.FormatFaxTelephone(_currentInfo.OurFaxNo, string.Empty, _currentInfo.OurFaxCountryNo));

            #region 产品信息
            // 起始行
            int rowIndex = 6;

            // Running sum of product amounts, written later as the total in figures and in Chinese
            // capitals.
            decimal totalAmt = 0; //计算总合并

            int i = 0;
            for (; i < _currentInfo.UIProdInfos.Count; i++)
            {
                // The template holds 10 product rows starting at row 6. From the 11th product on,
                // row 6 is copied to 6 + i; for example, i = 10 copies it to row 16.
                if (i > 9)
                {
                    headerSheet.GetRow(rowIndex).CopyRowTo(rowIndex + i);
                    headerSheet.GetRow(rowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                }
                


                headerSheet.GetRow(rowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                
                headerSheet.GetRow(rowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("D")).SetCellValue(_currentInfo.UIProdInfos[i].ProdName);

                headerSheet.GetRow(rowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("L")).SetCellValue(_currentInfo.UIProdInfos[i].DescItem);

                headerSheet.GetRow(rowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("R")).SetCellValue(_currentInfo.UIProdInfos[i].Unit);

                // Quantity is nullable and read with .Value, so a product without a quantity
                // throws InvalidOperationException.
                headerSheet.GetRow(rowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("T")).SetCellValue(_currentInfo.UIProdInfos[i].Quantity.Value);

                // A missing unit price is written as 0.
                headerSheet.GetRow(rowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("X")).SetCellValue(_currentInfo.UIProdInfos[i].UnitPrice.HasValue ? (double)_currentInfo.UIProdInfos[i].UnitPrice.Value : 0);

                headerSheet.GetRow(rowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("AB")).SetCellValue((double)_currentInfo.UIProdInfos[i].Amount);

                headerSheet.GetRow(rowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("AG")).SetCellValue(_currentInfo.UIProdInfos[i].Remarks);
                

                totalAmt += _currentInfo.UIProdInfos[i].Amount;
            }

            // At least 10 rows are counted. With 4 products the totals go to row 6 + 10 = 16; with
            // 12 products they go to row 18.
            int proSize = _currentInfo.UIProdInfos.Count > 10 ? _currentInfo.UIProdInfos.Count : 10;

            // 把总金额写入单元格
            rowIndex += proSize;

            // Writes the total as Chinese uppercase currency text in B and as a number in AB.
            headerSheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(string.Format("总金额：{0}", ExcelHelper.CurrencyToChineseUpper(totalAmt)));

            headerSheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("AB")).SetCellValue((double)totalAmt);

            // Reason and remarks sit one and two rows below the totals row.
            headerSheet.GetRow(rowIndex + 1).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(_currentInfo.OutReason); //出库原因

            headerSheet.GetRow(rowIndex + 2).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(_currentInfo.Remarks);
            #endregion
        }

        #endregion



        public ReadOutWarehouseBillDetailViewModel(IWarehouseBillRepository repository) : base(repository)
	    {
            this.DetailViewModelMode = DetailViewModelMode.Read;
	    }

        /// <summary>
        /// 修改按钮是否可用
        /// </summary>
        public bool CanModify
        {
            // The modify button is always enabled in read mode.
            get { return true; }
        }

        public bool CanReturn
        {
            // Returning is always reported as unavailable.
            get { return false; }
        }

        /// <summary>
        /// 头部图片
        /// </summary>
        public virtual string HeaderImage
        {
            get { return null; }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Runs after the base activation so that bindings to the current bill are refreshed
            // each time the screen is shown.
            NotifyCurrentChanged();
        }


        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="obj"></param>
        public override void InitRead(object obj)
        {
            // Once a bill is loaded, later calls return at once, even with a different argument.
            if (this._currentInfo != null) return; //（加载一次相当于单态了）

            //拿到IOutWarehouseBillListManagerViewModel初始化好的_collectionView
            _infoCollectionView = IocApp.Get<IOutWarehouseBillListManagerViewModel>().InfoCollectionView;

            // The collection view is assigned first, so it is already set when the base loading
            // runs.
            base.InitRead(obj);
        }

        /// <summary>
        /// 返回列表管理
        /// </summary>
        public override void BackListManager()
        {
            // This screen closes first, then its container shows the list manager.
            this.TryClose();
            this.ContainerViewModel.ShowScreenInMe(IocApp.Get<IOutWarehouseBillListManagerViewModel>());
        }

        public override void Modify()
        {
            // Opens the editable detail in Modify mode with the current bill.
            ViewManager.ShowDetail<IOutWarehouseBillDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.Modify, this._currentInfo, null);
        }

        public void Copy()
        {
            // Same as Modify, but in Copy mode.
            ViewManager.ShowDetail<IOutWarehouseBillDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.Copy, this._currentInfo, null);
        }


        public void Return()
        {           
            
        }


    }
}
