/*
 * Container manager marker for purchase requisition bills; declares no members.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.PurchaseRequisitionBill
{
    public interface IContainerPurchaseRequisitionBillManagerViewModel : IContainerManagerViewModel
    {
    }
}
