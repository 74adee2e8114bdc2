/*
 * Read-only multi-select supplier list with a new-button switch.
 */
using System.Collections.ObjectModel;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Suppliers;

namespace Quabevo.Module.Interface.Supplier.ViewModels
{
    /// <summary>
    /// 供应商多选列表。
    /// </summary>
    public interface ISupplierInfoMultiSelectionListManagerViewModel : IReadOnlyListManagerViewModel<SupplierInfo>
    {
        bool IsDisplayNewButton { get; set; }

        /// <summary>
        /// Get-only, so the collection object cannot be replaced through this interface.
        /// </summary>
        ObservableCollection<SupplierInfo> SelectedInfos { get; }
    }
}
