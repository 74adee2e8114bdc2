/*
 * Screen with a read-only PurchaseRequisitionBillInfo list; declares no members beyond its two
 * bases.
 */
using Quabevo.Data.Entity;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.PurchaseRequisitionBill
{
    public interface IPurchaseRequisitionBillSelectionListManagerViewModel : IReadOnlyListManagerViewModel<PurchaseRequisitionBillInfo>, IScreenViewModel
    {
    }
}
