/*
 * Declares two view model contracts: a schedule list manager exposing an observable ScheduleInfo
 * collection with date search, filtering and forced refresh, and a screen-level view model
 * offering the same date search.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using System.Collections.ObjectModel;

namespace Quabevo.View.Interface.Home
{
    /// <summary>
    ///  计划列表控制器接口
    /// </summary>
    public interface IScheduleListManagerViewModel : IListManagerViewModel
    {
        ObservableCollection<ScheduleInfo> ScheduleInfos { get; }
        void SetSearchCondition(string dateStart, string dateEnd, bool isSetCondition = true);

        /// <summary>
        /// 强行刷新信息集合用
        /// </summary>
        void ForceRefreshInfosCollection();

        void FilterData();
    }

    /// <summary>
    /// Screen-level counterpart; shares only the SetSearchCondition signature with the list
    /// manager.
    /// </summary>
    public interface IScheduleListManagerWinViewModel : IScreenViewModel
    {
        void SetSearchCondition(string dateStart, string dateEnd, bool isSetCondition = true);
    }
}
