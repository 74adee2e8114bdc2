/*
 * Declares a read-only supplier list manager contract with a popup flag and a New call whose
 * supplier argument defaults to null.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface
{
    public interface ISupplierInfoSelectionListManagerViewModel : IReadOnlyListManagerViewModel<SupplierInfo>
    {
        bool IsPopupView { get; set; }
        void New(SupplierInfo inf = null);
    }
}
