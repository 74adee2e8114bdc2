using System;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Home;

namespace Quabevo.Module.Interface.Home.ViewModels
{
    /// <summary>
    /// 日程编辑。
    /// </summary>
    public interface IScheduleDetailViewModel : IDetailViewModel
    {
        void LoadNew<T>(Action<object> action) where T : ScheduleInfo;

        void LoadNew<T>(ScheduleInfo info, Action<object> action) where T : ScheduleInfo;

        void LoadModify(ScheduleInfo info, Action<object> action);
    }
}
