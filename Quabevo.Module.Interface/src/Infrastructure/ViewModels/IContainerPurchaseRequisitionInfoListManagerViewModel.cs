using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Infrastructure.ViewModels
{
    /// <summary>
    /// 请购部门与员工容器。
    /// </summary>
    public interface IContainerPurchaseRequisitionInfoListManagerViewModel : IContainerManagerViewModel
    {
    }
}
