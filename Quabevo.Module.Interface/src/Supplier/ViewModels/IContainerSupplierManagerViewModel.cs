using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Supplier.ViewModels
{
    /// <summary>
    /// 供应商容器。
    /// </summary>
    public interface IContainerSupplierManagerViewModel : IContainerManagerViewModel
    {
    }
}
