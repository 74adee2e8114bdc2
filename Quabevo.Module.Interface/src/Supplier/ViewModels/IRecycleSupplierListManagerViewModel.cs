using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Supplier.ViewModels
{
    /// <summary>
    /// 供应商回收站。
    /// </summary>
    public interface IRecycleSupplierListManagerViewModel : IListManagerViewModel
    {
    }
}
