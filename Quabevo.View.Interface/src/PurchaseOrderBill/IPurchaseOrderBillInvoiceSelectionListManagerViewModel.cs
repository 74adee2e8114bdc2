/*
 * Read-only PurchaseOrderBillInfo list manager that is also a screen; declares no own members.
 */
using Quabevo.Data.Entity;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.PurchaseOrderBill
{
    public interface IPurchaseOrderBillInvoiceSelectionListManagerViewModel : IReadOnlyListManagerViewModel<PurchaseOrderBillInfo>, IScreenViewModel
    {
    }
}
