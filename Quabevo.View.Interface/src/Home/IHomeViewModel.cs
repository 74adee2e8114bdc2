using System;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity.Home;
using Caliburn.Micro;

namespace Quabevo.View.Interface.Home
{
    /// <summary>
    /// 首页
    /// </summary>
    public interface IHomeViewModel : IListManagerViewModel
    {
        /// <summary>
        /// Shows reminders for scheduled tasks on the home page.
        /// </summary>
        void ScheduleRemind();

        /// <summary>
        /// 首页提醒
        /// </summary>
        void ShowHomeReminder(String content, String count, decimal duration, string url);

        /// <summary>
        /// Loads the recommended suppliers shown on the home page.
        /// </summary>
        void InitRecommendSuppler();

        /// <summary>
        /// Opens the message center with the tab selected by the given value.
        /// </summary>
        void OpenMessageCenter(String tab);
        /// <summary>
        /// 追订单列表
        /// </summary>
        BindableCollection<OrderDelayInfo> OrderList { get; set; }

        /// <summary>
        /// 阅知
        /// </summary>
        /// <param name="type"></param>
        void Ignore(string type, ITodoInfo todoInfo);
        

        /// <summary>
        /// 选中的订单条目
        /// </summary>
        /// <param name="info"></param>
        void ReadOrderBillDetail(OrderDelayInfo info);

        /// <summary>
        /// 小标题代办信息加载
        /// </summary>
        /// <param name="isJustLoadSummary"></param>
        void LoadTodoData(bool isJustLoadSummary);

        /// <summary>
        /// 主页广告加载
        /// </summary>
        /// <param name="adsImageName"></param>
        void LoadHomeAdFunc(string adsImageName);

        /// <summary>
        /// 加载子账号个数
        /// </summary>
        void LoadChildAccountCount();

        /// <summary>
        /// Our company info was saved: IsOurInfoComplete is read again.
        /// </summary>
        void NotifyIsOurInfoComplete();
    }
}
