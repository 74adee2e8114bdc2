using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.Supplier.Repositories;

namespace Quabevo.Module.Interface.Supplier.ViewModels
{
    /// <summary>
    /// 供应商单选列表。
    /// </summary>
    public interface ISupplierInfoSelectionListManagerViewModel : IReadOnlyListManagerViewModel<SupplierInfo>
    {
        ISupplierRepository Repository { get; }
    }
}
