/*
 * Merges the purchase-requisition detail contract with the read-only detail contract, and adds two
 * parameterless actions, Order and Inquire, which implementers must supply.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.PurchaseRequisitionBill
{
    public interface IReadPurchaseRequisitionBillDetailViewModel : IPurchaseRequisitionBillDetailViewModel, IReadDetailViewModel
    {
        /// <summary>
        /// 订单处理
        /// </summary>
        void Order();

        /// <summary>
        /// 询价处理
        /// </summary>
        void Inquire();
    }
}
