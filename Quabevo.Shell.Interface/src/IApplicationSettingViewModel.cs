using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Shell.Interface.ViewModels
{
    /// <summary>
    /// 应用程序设置窗口
    /// </summary>
    public interface IApplicationSettingViewModel : IScreenViewModel
    {
    }
}
