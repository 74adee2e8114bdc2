/*
 * Declares a list manager view model contract that is initialised with a single
 * PurchaseOrderBillInfo.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.PurchaseOrderBill
{
    public interface IPurchasePaymentBillListManagerViewModel : IListManagerViewModel
    {
        void Init(PurchaseOrderBillInfo billInfo);
    }
}
