using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Shell.Interface.ViewModels
{
    /// <summary>
    /// 公共容器（弹出的公共界面所在的容器）
    /// </summary>
    public interface IContainerCommonManagerViewModel : IContainerManagerViewModel
    {
    }
}
