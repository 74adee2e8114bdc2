using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Shell.Interface.ViewModels
{
    /// <summary>
    /// 盘点规则设置
    /// </summary>
    public interface ICheckWarehouseConfigViewModel : IScreenViewModel
    {
    }
}
