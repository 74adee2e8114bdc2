/*
 * Declares a read-only list manager contract over suppliers, with a flag for showing a new-item
 * button.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface
{
    public interface ISupplierInfoMultiSelectionListManagerViewModel : IReadOnlyListManagerViewModel<SupplierInfo>
    {
        bool IsDisplayNewButton { get; set; }
        void New();
    }
}
