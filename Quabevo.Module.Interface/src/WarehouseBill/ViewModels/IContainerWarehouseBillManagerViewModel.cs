using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.WarehouseBill.ViewModels
{
    /// <summary>
    /// 仓库容器。
    /// </summary>
    public interface IContainerWarehouseBillManagerViewModel : IContainerManagerViewModel
    {
    }
}
