/*
 * Shows one receiver bill read-only and starts the work that follows from it: editing, copying,
 * returning goods, stocking in, viewing the supplier and exporting to an Excel template. InitRead
 * binds the list screen's collection view on the first call only. LoadRelativeEntity fills the
 * bill with its linked records, and NotifyCurrentChanged then derives the return status and
 * CanReturn from received and returned quantities. Every action reads the shared _currentInfo, so
 * it must be set before any of them runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Returned;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.Special.Theme.Views;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Receiver;
using Quabevo.View.Interface.ReturnedBill;
using Quabevo.View.Interface.WarehouseBill;

namespace Quabevo.View.ReceiverBill.ViewModels
{
    /// <summary>
    /// 查看收货单详情的ViewModel
    /// </summary>
    internal class ReadReceiverBillDetailViewModel : ReceiverBillDetailViewModel, IReadReceiverBillDetailViewModel
         
    {
        /// <summary>
        /// 可以编辑
        /// </summary>
        public bool CanModify
        {
            get
            {
                // True only when the bill has no subordinate bills, where a null list counts as
                // none; Modify checks the same list again.
                return !(CurrentInfo.SubordinateInfos != null && CurrentInfo.SubordinateInfos.Count > 0);
            }
        }

        public virtual String HeaderImage
        {
            get
            {
                // The image follows the Status string that NotifyCurrentChanged writes; any other
                // status, including null, falls through to the default image.
                switch (CurrentInfo.Status)
                {
                    case "部分退货":
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/returnedPart.png";
                    case "全部退货":
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/returnedAll.png";
                    default:
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/returnedNo.png";
                }
            }
        }

        /// <summary>
        /// Set only by NotifyCurrentChanged: true while received exceeds returned or no returned
        /// bill exists; Return refuses to open when it is false.
        /// </summary>
        public bool CanReturn { get; set; }


        public override bool IsDisplayOpenRelevantBill
        {
            get
            {
                // Shown when the bill has a superior bill or at least one subordinate bill; a null
                // CurrentInfo hides it instead of throwing.
                return (CurrentInfo != null)
                    && ((CurrentInfo.SuperiorInfo != null) || (CurrentInfo.SubordinateInfos != null && CurrentInfo.SubordinateInfos.Count > 0));
            }
        }

        public ReadReceiverBillDetailViewModel(
            IReceiverBillInfoService receiverBillInfoService,
            ISupplierInfoService supplierInfoService, IPurchaseOrderService purchaseOrderService,
            ICommonParamService commonParamService)
            : base(receiverBillInfoService, supplierInfoService, purchaseOrderService, commonParamService)
        {
            DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }

        #region IReadDetailViewModel 成员

        public override void InitRead(object obj)
        {
            // A view model that already holds a bill skips both the collection view lookup and the
            // base initialisation on later calls.
            if (_currentInfo != null)
            {
                return;
            }

            // Uses the collection view of the receiver bill list manager resolved from the
            // container, and takes it before the base initialisation runs.
            _infoCollectionView = ClassFactory.GetInstance<IReceiverBillListManagerViewModel>().InfoCollectionView;

            base.InitRead(obj);
        }

        public object GetRelativeEntity(object obj)
        {
            // Delegates to the service; an argument that is not a ReceiverBillInfo reaches it as
            // null because of the as cast.
            return ReceiverBillInfoService.GetRelativeEntity(obj as ReceiverBillInfo);
        }

        /// <summary>
        /// The list's rows hold no supplier nor the bills made from the receipt, so the read screen
        /// fetches its supplier, lines, attachments, order, returns and stock-ins.
        /// </summary>
        public override void LoadRelativeEntity(object obj, Action requestCompleted = null)
        {
            GetRelativeEntity(obj);
            // The fetch fills the bill in place; it goes through CurrentInfo again, so the attachment list shows what it fetched.
            CurrentInfo = (ReceiverBillInfo)obj;
            // The base load runs after CurrentInfo is reassigned and receives the caller's
            // completion callback unchanged.
            base.LoadRelativeEntity(obj, requestCompleted);
        }

        #endregion



        #region IReceiverBillDetailViewModel 成员
        public override void NotifyCurrentChanged()
        {
            // The return state is recalculated on every change of the current bill. For example,
            // 10 received and 4 returned gives the partial status and CanReturn true, while 10 or
            // 12 returned gives the full status and CanReturn false.
            if (_currentInfo.ReturnedBillInfos != null && _currentInfo.ReturnedBillInfos.Count > 0)
            {
                decimal receiverNum, returnedNum;
                GetNums(out receiverNum, out returnedNum);
                CanReturn = receiverNum > returnedNum;
                _currentInfo.Status = receiverNum > returnedNum ? "部分退货" : "全部退货";
            }
            else
            {
                // With no returned bill, no quantities are fetched, returning stays allowed and
                // the status is reset to the not-returned label.
                CanReturn = true;
                _currentInfo.Status = "未退货";
            }

            // Status and CanReturn are assigned above before these notifications, so bindings such
            // as HeaderImage read the new values.
            NotifyOfPropertyChange(() => IsDisplayOpenRelevantBill);//父类的一个属性

            NotifyOfPropertyChange(() => CanModify);
            NotifyOfPropertyChange(() => CanReturn);
            NotifyOfPropertyChange(() => HeaderImage);
        }

        /// <summary>
        /// Both totals stay 0 when the bill has no returned bills; NotifyCurrentChanged only calls
        /// this when at least one exists.
        /// </summary>
        private void GetNums(out decimal receiverBillNum, out decimal returnedNum)
        {
            receiverBillNum = 0;
            returnedNum = 0;

            if (_currentInfo.ReturnedBillInfos != null && _currentInfo.ReturnedBillInfos.Count > 0)
            {
                // The line items of each returned bill are fetched again by bill number and
                // overwrite ProdInfos, so every refresh costs one service call per returned bill.
                _currentInfo.ReturnedBillInfos.Foreach(returnedBill => returnedBill.ProdInfos = ClassFactory.GetInstance<IReturnedBillInfoService>()
                                                               .GetProdInfoOfReturnedBills(returnedBill.BillNo));

                // Null quantities count as 0, and all lines of all returned bills are summed
                // together, so the comparison is of overall totals, not per item.
                returnedNum = returnedNum + _currentInfo.ReturnedBillInfos
                    .SelectMany(r => r.ProdInfos).Sum(prod => prod.Quantity.GetValueOrDefault());

                // The received side sums ActualReceivedQuantity over this bill's own lines,
                // treating null as 0.
                receiverBillNum = receiverBillNum + _currentInfo.ProdInfos.Sum(prod => prod.ActualReceivedQuantity.GetValueOrDefault());

            }
        }

        #endregion
        #region override
        public override void Copy()
        {
            // The base copy runs first; then the container manager creates a new receiver bill
            // from the current one, with this view passed along.
            base.Copy();

            ClassFactory.GetInstance<IContainerReceiverBillManagerViewModel>().CreateReceiverBill(SelfView, _currentInfo);
        }

        public override void Modify()
        {
            //一定不存在入库单､退货单
            if (_currentInfo.SubordinateInfos != null && _currentInfo.SubordinateInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(SelfView, @"该收货单已经发生了业务，不能进行修改！");
                return;
            }

            //不存在下级单据中的入库单）
            if (_currentInfo.EnterWarehouseBillInfos != null && _currentInfo.EnterWarehouseBillInfos.Count > 0)
            {
                // A bill with stock-in bills cannot be edited either, even when its subordinate
                // list is empty.
                MessageDialogView.ShowWarning(SelfView, @"该收货单已发生了入库业务，不能进行修改！");
                return;
            }

            // Editing opens the general receiver bill detail view in Modify mode on this same bill
            // object.
            ViewManager.ShowDetail<IReceiverBillDetailViewModel>(DetailViewModelMode.Modify, _currentInfo);
        }

        public void Return()
        {
            if (!CanReturn)
            {
                MessageDialogView.ShowWarning(SelfView, @"该收货单的各项物品已退完！");
                return;
            }

            // A new returned bill is opened with this receiver bill as its starting data.
            ViewManager.ShowDetail<IReturnedBillDetailViewModel>(DetailViewModelMode.New, _currentInfo);
        }

        public void EnterWarehouse()
        {
            // Stops when CheckBillChkFinished(true) reports false, and again below when
            // GetCurrentInfo returns null.
            if (!CheckBillChkFinished(true))
            {
                return;
            }

            object info = GetCurrentInfo();
            if (info == null)
            {
                return;
            }

            ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.New, info);
        }

        /// <summary>
        /// 查看供应商详情
        /// </summary>
        public void ReadSupplier()
        {
            // The supplier opens in a read-only dialog from the SupplierInfo loaded with the bill.
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.ReadOnly, CurrentInfo.SupplierInfo);
        }

        public override string ExportExcelTemplatePath
        {
            get
            {
                return string.Format(@"{0}\收货单导出模板.xls", ExcelHelper.TemplatePath);
            }
        }

        public override string ExportExcelDefaultName
        {
            get
            {
                // The name is a fixed prefix, the bill number and today's local date as yyyyMMdd,
                // joined by hyphens.
                return string.Format("收货单-{0}-{1}", CurrentInfo.BillNo, System.DateTime.Now.ToString("yyyyMMdd"));
            }
        }

        public override void ExportToExcel(NPOI.SS.UserModel.IWorkbook template)
        {
            template.SetSheetName(0, CurrentInfo.BillNo);

            var sheet = template.GetSheetAt(0);
            // Cells are addressed by zero-based row and a column letter, so each target cell must
            // already exist in the template.
            sheet.GetRow(0).GetCell(ExcelHelper.GetColIndexByLetter("AP")).SetCellValue(CurrentInfo.BillNo);
            sheet.GetRow(1).GetCell(ExcelHelper.GetColIndexByLetter("AP")).SetCellValue(ExcelHelper.FormatDateTime(_currentInfo.ReceiverDate));

            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(CurrentInfo.SupplierName);
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("Z")).SetCellValue(CurrentInfo.SupplierContacterName);
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("AH")).SetCellValue(GetSupplierContactInfo());
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("AQ")).SetCellValue(ExcelHelper.FormatFaxTelephone(CurrentInfo.SupplierFaxNo, string.Empty, CurrentInfo.SupplierFaxCountryNo));

            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(CurrentInfo.DeliveryMode);
            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("Y")).SetCellValue(CurrentInfo.ReceiverFormatAddress);

            // A null IsInvoced leaves all three invoice cells blank; false writes the "no" mark
            // with blank type and number; true writes the mark, the type and the number.
            sheet.GetRow(6).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue((CurrentInfo.IsInvoced.HasValue ? (CurrentInfo.IsInvoced.Value ? "是" : "否") : string.Empty));
            sheet.GetRow(6).GetCell(ExcelHelper.GetColIndexByLetter("Y")).SetCellValue((CurrentInfo.IsInvoced.HasValue && CurrentInfo.IsInvoced.Value ? CurrentInfo.InvoiceType : string.Empty));
            sheet.GetRow(6).GetCell(ExcelHelper.GetColIndexByLetter("AK")).SetCellValue((CurrentInfo.IsInvoced.HasValue && CurrentInfo.IsInvoced.Value ? CurrentInfo.InvoiceNo : string.Empty));

            sheet.GetRow(7).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(CurrentInfo.PaymentMode);
            sheet.GetRow(7).GetCell(ExcelHelper.GetColIndexByLetter("Y")).SetCellValue(CurrentInfo.PaymentConvention);
            // The custom number of the superior bill goes here, and the cell stays blank when the
            // bill has no superior.
            sheet.GetRow(7).GetCell(ExcelHelper.GetColIndexByLetter("AK")).SetCellValue(CurrentInfo.SuperiorInfo != null ? CurrentInfo.SuperiorInfo.CustomBillNo : string.Empty);

            sheet.GetRow(8).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(CurrentInfo.ProjectName);

            sheet.GetRow(9).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(CurrentInfo.Remarks);

            //明细从第15行开始，最多到第25行（少于10行的按照10行处理）; 如果大于10 行从第11 行开始动态创建行，所以我们要知道比第11 行多了几行 
            var startRow = 14;
            // Detail lines start at zero-based row 14. The template provides ten line rows, and
            // each line after the tenth copies row 14 to row 14 + i, with height 400, before it is
            // filled.
            decimal totalPriceNoTax = 0;
            for (int i = 0; i < CurrentInfo.UIProdInfos.Count; i++)
            {
                if (i > 9)
                {
                    //拷贝pos行
                    sheet.GetRow(startRow).CopyRowTo(startRow + i);
                    sheet.GetRow(startRow + i).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                    sheet.GetRow(startRow + i).Height = 400;
                }

                //序号
                sheet.GetRow(startRow + i).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                //物品编号
                sheet.GetRow(startRow + i).GetCell(ExcelHelper.GetColIndexByLetter("D")).SetCellValue(CurrentInfo.UIProdInfos[i].ProdCustomNo);
                //物品名称
                sheet.GetRow(startRow + i).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(CurrentInfo.UIProdInfos[i].ProdName);
                //规格
                sheet.GetRow(startRow + i).GetCell(ExcelHelper.GetColIndexByLetter("O")).SetCellValue(CurrentInfo.UIProdInfos[i].DescItem);
                //单位
                sheet.GetRow(startRow + i).GetCell(ExcelHelper.GetColIndexByLetter("U")).SetCellValue(CurrentInfo.UIProdInfos[i].Unit);
                //数量
                sheet.GetRow(startRow + i).GetCell(ExcelHelper.GetColIndexByLetter("W")).SetCellValue(CurrentInfo.UIProdInfos[i].ActualReceivedQuantity.HasValue ? (double)CurrentInfo.UIProdInfos[i].ActualReceivedQuantity.Value : 0d);
                //采购单价
                sheet.GetRow(startRow + i).GetCell(ExcelHelper.GetColIndexByLetter("AA")).SetCellValue(CurrentInfo.UIProdInfos[i].UnitPrice.HasValue ? (double)CurrentInfo.UIProdInfos[i].UnitPrice.Value : 0d);
                //扣除金额
                sheet.GetRow(startRow + i).GetCell(ExcelHelper.GetColIndexByLetter("AE")).SetCellValue(CurrentInfo.UIProdInfos[i].DeductAmount.HasValue ? (double)CurrentInfo.UIProdInfos[i].DeductAmount.Value : 0d);
                //金额
                sheet.GetRow(startRow + i).GetCell(ExcelHelper.GetColIndexByLetter("AI")).SetCellValue((double)CurrentInfo.UIProdInfos[i].Amount);
                //备注
                sheet.GetRow(startRow + i).GetCell(ExcelHelper.GetColIndexByLetter("AM")).SetCellValue(CurrentInfo.UIProdInfos[i].Remarks);


                totalPriceNoTax += CurrentInfo.UIProdInfos[i].Amount;
            }
            // The summary rows follow at least ten line rows: 3 lines put the total at row 24, and
            // 13 lines put it at row 27.
            var realRowCount = CurrentInfo.UIProdInfos.Count > 10 ? CurrentInfo.UIProdInfos.Count : 10;
            startRow += realRowCount;

            //总金额
            sheet.GetRow(startRow).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(string.Format("总金额：{0}", ExcelHelper.CurrencyToChineseUpper(totalPriceNoTax)));
            // The total is written twice: as labelled text from ExcelHelper.CurrencyToChineseUpper
            // in B, and as a number in AI.
            sheet.GetRow(startRow).GetCell(ExcelHelper.GetColIndexByLetter("AI")).SetCellValue((double)totalPriceNoTax);

            sheet.GetRow(startRow + 1).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(CurrentInfo.OurName);
            sheet.GetRow(startRow + 1).GetCell(ExcelHelper.GetColIndexByLetter("Z")).SetCellValue(CurrentInfo.OurContacterName);
            sheet.GetRow(startRow + 1).GetCell(ExcelHelper.GetColIndexByLetter("AH")).SetCellValue(GetOurContactInfo());
            sheet.GetRow(startRow + 1).GetCell(ExcelHelper.GetColIndexByLetter("AQ")).SetCellValue(ExcelHelper.FormatFaxTelephone(CurrentInfo.OurFaxNo, string.Empty, CurrentInfo.OurFaxCountryNo));

            // The row below the total takes our own side's name, contacts and fax, and its height
            // is raised to 800.
            sheet.GetRow(startRow + 1).Height = 800;

        }

        #endregion
    }
}
