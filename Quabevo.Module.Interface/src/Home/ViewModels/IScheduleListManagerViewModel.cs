using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Home;

namespace Quabevo.Module.Interface.Home.ViewModels
{
    /// <summary>
    /// 日程列表。
    /// </summary>
    public interface IScheduleListManagerViewModel : IListManagerViewModel
    {
        IList<ScheduleInfo> ScheduleInfos { get; }

        /// <summary>标记日程为已阅知。</summary>
        void HasKnown(ScheduleInfo info);

        void SetSearchCondition(string dateStart, string dateEnd, bool isSetCondition = true);
    }
}
