/*
 * Declares a list manager view model contract that is initialised with a single SaleOrderBillInfo.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.PurchaseOrderBill
{
    public interface ISaleInvoiceBillListManagerViewModel : IListManagerViewModel
    {
        void Init(SaleOrderBillInfo billInfo);
    }
}
