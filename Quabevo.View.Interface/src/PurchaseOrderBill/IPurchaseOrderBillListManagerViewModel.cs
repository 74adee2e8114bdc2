/*
 * Declares a list manager view model contract for purchase order bills. It covers reloading,
 * deleting a bill with a completion callback, and computing receiver quantity from a
 * LightBillInfo. It also covers payment and invoice change notices, project search setup, and
 * order status monitoring.
 */
using System;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.PurchaseOrderBill
{
    public interface IPurchaseOrderBillListManagerViewModel : IListManagerViewModel
    {
        void RetryLoadData();

        /// <summary>
        /// completedAction is a parameterless callback passed with the bill to delete.
        /// </summary>
        void Delete(PurchaseOrderBillInfo info, Action completedAction);

        /// <summary>
        /// Takes a LightBillInfo, not a full PurchaseOrderBillInfo.
        /// </summary>
        void CalculateReceiverQuantity(LightBillInfo lightBillInfo);


        void NotifyPaymentListChanged();


        void NotifyInvoiceListChanged();

        void InitSearchProject();

        void StartMonitorOrderStatus();
    }
}
