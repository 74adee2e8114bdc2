/*
 * Contract for a schedule detail view model that opens a schedule as new or for editing, each
 * taking an object callback.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using System;

namespace Quabevo.View.Interface.Home
{
    /// <summary>
    /// 计划单显示模型接口
    /// </summary>
    public interface IScheduleDetailViewModel : IDetailViewModel
    {
        void LoadNew<T>(Action<object> action) where T : ScheduleInfo;
        /// <summary>
        /// This overload also receives an existing ScheduleInfo.
        /// </summary>
        void LoadNew<T>(ScheduleInfo info, Action<object> action) where T : ScheduleInfo;
        void LoadModify<T>(ScheduleInfo info, Action<object> action) where T : ScheduleInfo;
    }
}
