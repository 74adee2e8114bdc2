using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Infrastructure.ViewModels
{
    /// <summary>
    /// 自定义属性列表。
    /// </summary>
    public interface ICustomPropListManagerViewModel : IListManagerViewModel
    {
    }
}
