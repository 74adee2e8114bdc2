/*
 * Declares a detail view model contract with a parameterless method to load message history.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.PurchaseOrderBill
{
    public interface IPurchaseSendMessageViewModel : IDetailViewModel
    {
        void LoadMessageHistory();
    }
}
