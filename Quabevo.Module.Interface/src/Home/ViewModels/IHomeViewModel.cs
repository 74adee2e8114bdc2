using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Home.ViewModels
{
    /// <summary>
    /// 首页。
    /// </summary>
    public interface IHomeViewModel : IListManagerViewModel
    {
        /// <summary>刷新消息中心的数量。</summary>
        void MessageCenterCount();

        /// <summary>提醒完善我方信息。</summary>
        void OurInfoRemind();

        /// <summary>日程提醒。</summary>
        void ScheduleRemind();
    }
}
