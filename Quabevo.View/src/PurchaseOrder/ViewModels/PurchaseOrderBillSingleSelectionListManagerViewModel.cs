/*
 * Narrows the inherited purchase order bill selection list manager to single-item selection; apart
 * from that mode, all behavior comes from the base view model.
 */
using Quabevo.View.Interface.PurchaseOrderBill;
using System;
using System.Windows.Controls;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    /// <summary>
    /// 3.0.3.采购（单商品）_Q2.订单备案-订单备案-订单备案选择【列表管理器】
    /// </summary>
    internal class PurchaseOrderBillSingleSelectionListManagerViewModel : PurchaseOrderBillSelectionListManagerViewModel, IPurchaseOrderBillSingleSelectionListManagerViewModel
    {
        public override SelectionMode SelectMode
        {
            get
            {
                // Constant result, so no base-class state can change the mode.
                return SelectionMode.Single;
            }
        }
    }
}
