using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Shell.Interface.ViewModels
{
    /// <summary>
    /// 自定义单号设置
    /// </summary>
    public interface ICustomSerialNumSettingViewModel : IScreenViewModel
    {
    }
}
