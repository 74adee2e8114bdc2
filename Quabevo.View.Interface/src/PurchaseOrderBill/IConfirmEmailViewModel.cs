/*
 * Declares a detail view model contract that shows a window for an object argument.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.PurchaseOrderBill
{
    public interface IConfirmEmailViewModel : IDetailViewModel
    {
        void ShowWindow(object obj);
    }
}
