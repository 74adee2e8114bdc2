using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.Shell.ViewModels
{
    /// <summary>
    /// 应用程序设置窗口（ApplicationSettingView）
    /// </summary>
    internal class ApplicationSettingViewModel : ScreenViewModel, IApplicationSettingViewModel
    {
    }
}
