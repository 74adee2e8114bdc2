using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Home.ViewModels
{
    /// <summary>
    /// 消息中心。
    /// </summary>
    public interface IMessageCenterListManagerViewModel : IScreenViewModel
    {
        int SelectedTabIndex { get; set; }
    }
}
