using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Home.ViewModels
{
    /// <summary>
    /// 首页容器。
    /// </summary>
    public interface IContainerHomeManagerViewModel : IContainerManagerViewModel
    {
    }
}
