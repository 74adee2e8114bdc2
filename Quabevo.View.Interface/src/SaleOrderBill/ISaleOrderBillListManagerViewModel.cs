/*
 * List manager view model contract for sale order bills that works with SaleOrderBillInfo and
 * LightBillInfo entities. Besides reload and delete, it exposes hooks for a caller to report
 * payment or invoice list changes.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.SaleOrderBill
{
    public interface ISaleOrderBillListManagerViewModel : IListManagerViewModel
    {
        void RetryLoadData();
        /// <summary>
        /// Delete also takes a completion callback, which the caller supplies for follow-up work
        /// after deletion.
        /// </summary>
        void Delete(SaleOrderBillInfo info, System.Action completedAction);
        void CalculateReceiverQuantity(LightBillInfo lightBillInfo);
        void NotifyPaymentListChanged();
        void NotifyInvoiceListChanged();
        void InitSearchProject();
        void Navigate(string key);
    }
}
