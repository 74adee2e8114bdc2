using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Infrastructure.ViewModels
{
    /// <summary>
    /// 员工列表。
    /// </summary>
    public interface IEmployeeListManagerViewModel : IListManagerViewModel
    {
    }
}
