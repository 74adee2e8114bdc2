using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Home
{
    /// <summary>
    /// 首页容器
    /// </summary>
    public interface IContainerHomeManagerViewModel : IContainerManagerViewModel
    {
    }
}
