using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Home
{
    /// <summary>
    /// Message center; SelectedTabIndex chooses the visible tab, and RefreshScheduleListData
    /// reloads the schedule list.
    /// </summary>
    public interface IMessageCenterListManagerViewModel : IScreenViewModel
    {
        /// <summary>
        /// 选中的Tab
        /// </summary>
        /// <value>The index of the selected tab.</value>
        int SelectedTabIndex { get; set; }

        /// <summary>
        /// 刷新Schedule数据
        /// </summary>
        void RefreshScheduleListData();
    }
}
