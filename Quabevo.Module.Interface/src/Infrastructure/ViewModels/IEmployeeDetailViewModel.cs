using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Infrastructure.ViewModels
{
    /// <summary>
    /// 员工编辑。
    /// </summary>
    public interface IEmployeeDetailViewModel : IDetailViewModel
    {
    }
}
