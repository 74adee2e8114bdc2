using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Infrastructure.ViewModels
{
    /// <summary>
    /// 请购部门列表。
    /// </summary>
    public interface IPurchaseRequisitionDepartmentListManagerViewModel : IListManagerViewModel
    {
    }
}
