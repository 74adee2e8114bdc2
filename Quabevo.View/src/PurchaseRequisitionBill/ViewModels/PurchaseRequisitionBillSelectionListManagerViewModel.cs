/*
 * Lists purchase requisition bills in a read-only selection list and adds a status filter on top
 * of the base list filtering. The constructor fills BillStatuses, which maps each display key to
 * the StatusIndicator value it must match; the 全部 key maps to an empty string. On activation,
 * BillStatus is chosen from the loaded _infos and FilterInfos runs, which consults FilterItem for
 * each bill. Reading a bill hands it to a read-only detail dialog.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.PurchaseRequisitionBill;

namespace Quabevo.View.PurchaseRequisitionBill.ViewModels
{
    public class PurchaseRequisitionBillSelectionListManagerViewModel : BillReadOnlyListManagerViewModel<PurchaseRequisitionBillInfo>, IPurchaseRequisitionBillSelectionListManagerViewModel
    {
        #region Constructors
        public PurchaseRequisitionBillSelectionListManagerViewModel(IPurchaseRequisitionService purchaseRequisitionService)
        {
            _purchaseRequisitionService = purchaseRequisitionService;

            BillStatuses = new Dictionary<string, string>
                               {
                                   { "全部", "" },
                                   { "已完成", "已完成订购" },
                                   { "未完成", "未完成订购" }
                               };
        }
        #endregion

        #region Variables
        private IPurchaseRequisitionService _purchaseRequisitionService;
        #endregion

        #region Properties
        public override string DisplayName
        {
            get
            {
                return "请选择请购单";
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// 激活事件处理
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();

            // The filter starts on 未完成 when at least one loaded bill carries that indicator.
            // Otherwise it falls back to the empty 全部 value, which turns the status check in
            // FilterItem off.
            BillStatus = _infos.Any(r => r.StatusIndicator == BillStatuses["未完成"]) ?
                BillStatuses["未完成"] : BillStatuses["全部"];

            // This re-applies the filter so the list matches the BillStatus just chosen, not the
            // one from before activation.
            FilterInfos();
        }

        /// <summary>
        /// 过滤方法
        /// </summary>
        protected override bool FilterItem(BillInfo info)
        {
            var bInfo = info as PurchaseRequisitionBillInfo;

            // The status check runs before the base filter, so a bill whose StatusIndicator
            // differs from a non-empty BillStatus is rejected without reaching base.FilterItem.
            if (!BillStatus.IsNullOrEmpty() && (bInfo.StatusIndicator != BillStatus))
            {
                return false;
            }

            return base.FilterItem(info);
        }

        /// <summary>
        /// 读取方法
        /// </summary>
        public override void Read(PurchaseRequisitionBillInfo currentInfo)
        {
            // The dialog is always opened in ReadOnly mode with the clicked bill, so selecting
            // from this list cannot edit the bill.
            ViewManager.ShowDetailDialog<IOnlyReadPurchaseRequisitionBillDetailViewModel>(DetailViewModelMode.ReadOnly, currentInfo, null);
        }
        #endregion
    }
}
