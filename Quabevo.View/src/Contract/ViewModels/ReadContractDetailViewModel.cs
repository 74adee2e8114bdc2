/*
 * Read-only contract detail view model: it fills an Excel template with the current contract,
 * opens editing, copying and purchase-order screens from it, and loads a contract's related data
 * when a row is read. InitRead takes the list manager's collection view before the base read, and
 * LoadRelativeEntity fetches related data through the contract service before the base load runs.
 * Modify asks the purchase order service whether any order carries the contract's CustomNo, and
 * the answer picks the edit screen. Order and OrderSelectedItem turn CurrentInfo into a new
 * purchase order, either whole or narrowed to some lines.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base.ViewModels;
using Quabevo.View.Interface.Contract;
using Quabevo.Core.Container;
using System;
using System.Linq.Expressions;
using Quabevo.Core.Infrastructure.Helpers;
using NPOI.SS.UserModel;
using Quabevo.Core.Common;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.View.Contract.ViewModels
{
    public class ReadContractDetailViewModel : ContractDetailViewModel, IReadContractDetailViewModel
    {
        #region field

        /// <summary>
        /// Set in the constructor and read only by HasRelatedorder to look up orders by the
        /// contract's CustomNo.
        /// </summary>
        protected IPurchaseOrderService _purchaseOrderService;

        #endregion

        #region property

        public override string ExportExcelTemplatePath
        {
            // Joins ExcelHelper.TemplatePath and a fixed template file name with a backslash.
            get { return string.Format(@"{0}\合约导出模板.xls", ExcelHelper.TemplatePath); }
        }

        public override string ExportExcelDefaultName
        {
            // Made of the contract's CustomNo and today's date as eight digits in yyyyMMdd order.
            get { return string.Format("合约-{0}-{1}", CurrentInfo.CustomNo, DateTime.Now.ToString("yyyyMMdd")); }
        }

        #endregion

        #region private method

        /// <summary>
        /// Renames the first sheet to CustomNo, then fills fixed header cells in rows 0 to 6, with
        /// our side in column F and the supplier in column W. It relies on the template already
        /// holding every row and cell it writes.
        /// </summary>
        public override void ExportToExcel(IWorkbook template)
        {
            template.SetSheetName(0, _currentInfo.CustomNo);
            var sheet = template.GetSheetAt(0);
            sheet.GetRow(0).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(_currentInfo.CustomNo);
            sheet.GetRow(1).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(ExcelHelper.FormatDateTime(_currentInfo.ContractDate));
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(_currentInfo.OurName);
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(_currentInfo.SupplierName);
            sheet.GetRow(4).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(_currentInfo.OurContacterName);
            sheet.GetRow(4).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(_currentInfo.SupplierContacterName);
            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(GetOurContactInfo());
            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(GetSupplierContactInfo());
            sheet.GetRow(6).GetCell(ExcelHelper.GetColIndexByLetter("F"))
                .SetCellValue(ExcelHelper.FormatFaxTelephone(_currentInfo.OurFaxNo, string.Empty, _currentInfo.OurFaxCountryNo));
            sheet.GetRow(6).GetCell(ExcelHelper.GetColIndexByLetter("W"))
                .SetCellValue(ExcelHelper.FormatFaxTelephone(_currentInfo.SupplierFaxNo, string.Empty, _currentInfo.SupplierFaxCountryNo));

            //明细
            int beginCellNo = 9;
            // Item rows start at row 9, and the template is laid out for ten of them (rows 9 to
            // 18). From the eleventh item on (i > 9), row 9 is copied to row 9 + i, and that row
            // is numbered and given height 400. For example, 12 items copy row 9 to rows 19 and
            // 20.
            if (_currentInfo.UIProdInfos != null)
            {
                for (int i = 0; i < _currentInfo.UIProdInfos.Count; i++)
                {
                    if (i > 9)
                    {
                        //设置中间的部分
                        sheet.GetRow(beginCellNo).CopyRowTo(beginCellNo + i);
                        sheet.GetRow(beginCellNo + i).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                        sheet.GetRow(beginCellNo + i).Height = 400;
                    }

                    sheet.GetRow(beginCellNo + i).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                    sheet.GetRow(beginCellNo + i).GetCell(ExcelHelper.GetColIndexByLetter("D")).SetCellValue(_currentInfo.UIProdInfos[i].ProdCustomNo);
                    sheet.GetRow(beginCellNo + i).GetCell(ExcelHelper.GetColIndexByLetter("K")).SetCellValue(_currentInfo.UIProdInfos[i].ProdName);
                    sheet.GetRow(beginCellNo + i).GetCell(ExcelHelper.GetColIndexByLetter("P")).SetCellValue(_currentInfo.UIProdInfos[i].DescItem);
                    sheet.GetRow(beginCellNo + i).GetCell(ExcelHelper.GetColIndexByLetter("R")).SetCellValue(_currentInfo.UIProdInfos[i].Unit);
                    // A discount line shows its DiscountRate followed by 折 as text, or an empty
                    // cell if there is no rate. Any other line writes UnitPrice as a number, or 0
                    // when it is null.
                    if (_currentInfo.UIProdInfos[i].IsDiscount)
                    {
                        sheet.GetRow(beginCellNo + i).GetCell(ExcelHelper.GetColIndexByLetter("V"))
                            .SetCellValue(_currentInfo.UIProdInfos[i].DiscountRate.HasValue ? _currentInfo.UIProdInfos[i].DiscountRate.Value + "折" : string.Empty);
                    }
                    else
                    {
                        sheet.GetRow(beginCellNo + i).GetCell(ExcelHelper.GetColIndexByLetter("V"))
                            .SetCellValue((double)_currentInfo.UIProdInfos[i].UnitPrice.GetValueOrDefault());
                    }

                }
            }

            // Keeps at least ten item rows, so the footer position holds for short lists. With 3
            // items prodNum is 10 and the base becomes row 19. With 12 items it is 12 and the base
            // becomes row 21.
            int prodNum = (_currentInfo.UIProdInfos != null) && (_currentInfo.UIProdInfos.Count > 10) ? _currentInfo.UIProdInfos.Count : 10;
            beginCellNo += prodNum;
            // Footer cells sit at fixed offsets from the base: +1 for the dates, +2 delivery, +3
            // payment, +5 remarks and +7 for the two signing names.
            sheet.GetRow(beginCellNo + 1).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(ExcelHelper.FormatDateTime(_currentInfo.ContractStartDate));
            sheet.GetRow(beginCellNo + 1).GetCell(ExcelHelper.GetColIndexByLetter("P")).SetCellValue(ExcelHelper.FormatDateTime(_currentInfo.ContractEndDate));
            sheet.GetRow(beginCellNo + 2).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(_currentInfo.DeliveryMode);
            sheet.GetRow(beginCellNo + 3).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(_currentInfo.PaymentMode);
            sheet.GetRow(beginCellNo + 3).GetCell(ExcelHelper.GetColIndexByLetter("R")).SetCellValue(_currentInfo.PaymentConvention);
            sheet.GetRow(beginCellNo + 5).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(_currentInfo.Remarks);

            sheet.GetRow(beginCellNo + 7).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(_currentInfo.OurName);
            sheet.GetRow(beginCellNo + 7).GetCell(ExcelHelper.GetColIndexByLetter("U")).SetCellValue(_currentInfo.SupplierName);

            // Sets rows base through base+8 to 600 twips. The two lines after the loop then
            // override the remarks row (+5) to 1380 and row +6 to 100.
            for (int i = 0; i < 9; i++)
            {
                sheet.GetRow(beginCellNo + i).Height = 600;
            }
            sheet.GetRow(beginCellNo + 5).Height = 1380;
            sheet.GetRow(beginCellNo + 6).Height = 100;
        }

        #endregion

        #region .ctor
        /// <summary>
        /// The screen is always in ReadOnly mode. The parameters go on to the base class, and only
        /// the purchase order service is kept here.
        /// </summary>
        public ReadContractDetailViewModel(IContractService _contractService, IProdInfoService _prodInfoService, ICommonParamService _commonParamService,
            IPurchaseOrderService purchaseOrderService)
            : base(_contractService, _prodInfoService, _commonParamService)
        {
            DetailViewModelMode = DetailViewModelMode.ReadOnly;
            _purchaseOrderService = purchaseOrderService;
        }
        #endregion
        /// <summary>
        /// After base activation, the bound IsDisplayOpenRelevantBill flag is refreshed.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            this.NotifyCurrentChanged();
        }

        #region override

        /// <summary>
        /// Returns early when a contract is already loaded, so a repeated call keeps it. Otherwise
        /// it takes the list manager's InfoCollectionView from ClassFactory before the base read
        /// runs.
        /// </summary>
        public override void InitRead(object obj)
        {
            if (CurrentInfo != null)
                return;
            _infoCollectionView = ClassFactory.GetInstance<IContractListManagerViewModel>().InfoCollectionView;
            base.InitRead(obj);
        }

        /// <summary>
        /// The list's rows carry only the names of their lines, so the read screen fetches the
        /// contract's lines, attachments and supplier.
        /// </summary>
        public override void LoadRelativeEntity(object obj, Action requestCompleted = null)
        {
            // The related-data fetch runs before the base load and its completion callback.
            GetRelativeEntity(obj);
            base.LoadRelativeEntity(obj, requestCompleted);
        }

        /// <summary>
        /// Raises a change only for IsDisplayOpenRelevantBill.
        /// </summary>
        public override void NotifyCurrentChanged()
        {
            NotifyOfPropertyChange(() => IsDisplayOpenRelevantBill);
        }

        /// <summary>
        /// Works on what contractService.GetMirror returns, not on CurrentInfo. A null lookup
        /// result stops here without opening anything. If orders exist, the part-read contract
        /// screen opens; otherwise the full contract editor does. HasRelatedorder is called twice,
        /// so the service is queried twice.
        /// </summary>
        public override void Modify()
        {
            if (CurrentInfo == null)
                return;
            ContractInfo info = contractService.GetMirror(CurrentInfo, true);
            bool? isexist = HasRelatedorder(info);
            if (isexist == null)
                return;
            if (HasRelatedorder(info).GetValueOrDefault())
                ViewManager.ShowDetail<IPartReadContractDetailViewModel>(DetailViewModelMode.Modify, info, null);
            else
            {
                ViewManager.ShowDetail<IContractDetailViewModel>(DetailViewModelMode.Modify, info, null);
            }
        }
        /// <summary>
        /// Three-state result: null when the service returns no list, true when at least one order
        /// exists, and false for an empty list.
        /// </summary>
        private bool? HasRelatedorder(ContractInfo info)
        {
            List<PurchaseOrderBillInfo> list = _purchaseOrderService.GetPurchaseOrderByCustomContractNo(info.CustomNo);
            if (list == null)
                return null;
            if (list.Count > 0)
                return true;
            return false;
        }
        /// <summary>
        /// The base Copy runs first, then the contract editor opens in New mode with CurrentInfo.
        /// </summary>
        public override void Copy()
        {
            base.Copy();
            ViewManager.ShowDetail<IContractDetailViewModel>(DetailViewModelMode.New, CurrentInfo, null);
        }

        #endregion

        /// <summary>
        /// The whole contract goes through PurchaseOrderBillInfo.Copy and opens as a new purchase
        /// order.
        /// </summary>
        public void Order()
        {
            ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.New, PurchaseOrderBillInfo.Copy(CurrentInfo), null);
        }

        /// <summary>
        /// With a prodNo, CurrentInfo.ProdInfos itself is replaced by the lines whose ProdNo
        /// matches before copying, and no selection check is made. If nothing matches, ProdInfos
        /// becomes an empty list.
        /// </summary>
        public void OrderSelectedItem(string prodNo = null)
        {
            if (prodNo != null)
            {
                CurrentInfo.ProdInfos = CurrentInfo.ProdInfos.Where((info) => info.ProdNo == prodNo).ToList();
                ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.New, PurchaseOrderBillInfo.Copy(CurrentInfo), null);
                return;
            }
            //选定单个的判断
            if (CurrentInfo.UIProdInfos.Count(item => item.IsSelected) == 0)
            {
                // Shown when no line is ticked, and no order screen opens.
                MessageDialogView.ShowWarning(SelfView, "请至少选择一个物品！");
                return;
            }
            // The order is made from the contract as Order makes it (supplier, CustomNo, project,
            // terms) and keeps only the ticked lines, their numbers and their total; unlike the
            // single-item path, the shown contract keeps all its items.
            var order = PurchaseOrderBillInfo.Copy(CurrentInfo);
            order.UIProdInfos = new ObservableCollection<ProdInfoOfPurchaseOrder>(CurrentInfo.UIProdInfos.Where(info => info.IsSelected).Select(info => ProdInfoOfPurchaseOrder.Copy(info)));
            // For example, ticked lines with UsingProdNo P1 and P3 give "P1,P3".
            order.ProdNos = string.Join(",", order.UIProdInfos.Select(info => info.UsingProdNo));
            order.CalcAggregateAmount();
            ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.New, order, null);
        }
        /// <summary>
        /// The `as` cast passes null to the service when obj is not a ContractInfo. The method
        /// returns the service's result and raises a change named UIProdInfos.
        /// </summary>
        public object GetRelativeEntity(object obj)
        {
            var contract = obj as ContractInfo;
            contract = contractService.GetRelativeEntity(contract);
            this.NotifyOfPropertyChange(() => contract.UIProdInfos);
            return contract;
        }
    }
}
