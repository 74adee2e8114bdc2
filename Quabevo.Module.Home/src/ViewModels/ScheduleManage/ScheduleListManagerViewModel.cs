/*
 * Manages the list of schedule reminders: on activation it loads saved schedules that have an
 * appointment time, sorts them by time and then Id, and filters them by an optional date range.
 * New and Modify hand a callback to the schedule detail view model and show it in the child
 * window. When the detail view reports a saved result, the callback updates the list and refreshes
 * the view. Delete marks the schedule deleted and saves it. After each change the home view model
 * is asked to recompute its reminders. Calling SetSearchCondition before activation makes the next
 * OnActivate keep those dates instead of clearing them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Infrastructure.Enums;
using Quabevo.Domain.Modules.Home;
using Quabevo.Module.Interface.Infrastructure.Common;
using Quabevo.Module.Interface.Home.Repositories;
using Quabevo.Module.Interface.Home.ViewModels;
using Quabevo.Special.Theme.Views;

namespace Quabevo.Module.Home.ViewModels.ScheduleManage
{
    /// <summary>
    /// 日程管理
    /// </summary>
    internal class ScheduleListManagerViewModel : ListManagerViewModel<ScheduleInfo>, IScheduleListManagerViewModel
    {
        /// <summary>
        /// 最大录入的Schedule数量
        /// </summary>
        private const int MaxScheduleCount = 30;

        /// <summary>
        /// 子窗体
        /// </summary>
        protected ChildWindow _childView;

        /// <summary>
        /// Set to true only while FilterInfos applies its predicate and runs the base filtering.
        /// </summary>
        private bool _isFilterInfos;

        /// <summary>
        /// Set by SetSearchCondition and cleared by OnActivate, so preset dates survive exactly one
        /// activation.
        /// </summary>
        private bool _isSetCondition;

        #region 属性

        /// <summary>
        /// 重写显示名，解决显示名变量无法替换问题
        /// </summary>
        public override string DisplayName
        {
            // The title is fixed, so values assigned through the setter are discarded.
            get { return "管理日程提醒"; }
            set { }
        }

        /// <summary>
        /// schedules collection
        /// </summary>
        public IList<ScheduleInfo> ScheduleInfos
        {
            // Returns the loaded list when there is one; otherwise it queries the repository on
            // every read without keeping the result.
            get { return _infos ?? _repository.Query<ScheduleInfo>().List(); }
        }

        #endregion
        public ScheduleListManagerViewModel(IScheduleRepository repository)
        {
            // Stored in the base class field that the list loader, Delete and HasKnown use for
            // queries and saves.
            _repository = repository;
        }

        /// <summary>
        /// OnActivate
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            // The loader drops schedules without an AppointmentTime. Ties on time are ordered by
            // Id, so the order stays stable.
            InitInfoCollectionView(
                    () =>_repository.Query<ScheduleInfo>().List().Where(item => item.AppointmentTime.HasValue).ToList(),
                    sortDescriptions:
                        new[]
                            {
                                new Tuple<string, ListSortDirection>("AppointmentTime", ListSortDirection.Ascending),
                                new Tuple<string, ListSortDirection>("Id", ListSortDirection.Ascending)
                            });
            
            // Clears any active detail item so that the manager starts with no child content.
            ActivateItem(null);
            if (_isSetCondition)
            {
                FilterInfos();
                _isSetCondition = false;
            }
            else
            {
                // Empty dates make FilterInfos skip both bounds, so every schedule with a time is
                // shown.
                SetSearchCondition(string.Empty, string.Empty, false);
                FilterInfos();
            }
        }

        /// <summary>
        /// Modify
        /// </summary>
        public override void Modify()
        {
            var detailView = IocApp.Get<IScheduleDetailViewModel>();
            if (detailView == null)
                return;
            ScheduleInfo currentInfo = GetCurrentInfo();
            if (currentInfo == null)
                return;

            detailView.LoadModify(currentInfo,
                info =>
                {
                    // The callback does nothing until ChildViewLoaded has supplied the window.
                    // After that it always hides the window first, even when no schedule comes
                    // back.
                    if (_childView == null) return;
                    _childView.WindowState =
                        ChildViewState.Invisible;
                    if (info == null)
                        return;
                    var scheduleInfo = info as ScheduleInfo;
                    if (scheduleInfo == null)
                        return;

                    // An edit replaces the old entry: the original object is removed and the
                    // returned one is added. The refresh then reapplies the sort and the filter.
                    RemoveInfo(currentInfo);
                    AddInfo(scheduleInfo);
                    _infoCollectionView.Refresh();
                    var homeViewModel = IocApp.Get<IHomeViewModel>();
                    if (homeViewModel != null)
                        homeViewModel.ScheduleRemind();

                    MessagePopUpPanel.Show("Message_ModifySuccessfully");
                });
            ActivateItem(detailView);
            // _childView comes only from ChildViewLoaded, and the detail view must be activated
            // before the window is made visible.
            _childView.WindowState = ChildViewState.Visible;
        }

        /// <summary>
        /// New
        /// </summary>
        public override void New()
        {
            // The limit counts the loaded list. With 30 entries loaded, the warning appears and no
            // detail view opens. When nothing is loaded yet, no limit is applied.
            if (_infos!=null && _infos.Count >= MaxScheduleCount)
            {
                MessageDialogView.ShowDialog(SelfView, "日程上限为30条，可以删除已过期日程释放空间。",
                    MessageDialogButton.OK, MessageDialogImage.Warning);
                return;
            }

            var detailView = IocApp.Get<IScheduleDetailViewModel>();
            if (detailView == null)
                return;

            // The callback follows the same steps as in Modify, except that nothing is removed
            // before the new schedule is added.
            detailView.LoadNew<ScheduleInfo>(x =>
            {
                if (_childView == null) return;

                _childView.WindowState =
                    ChildViewState.Invisible;

                if (x == null)
                    return;

                var scheduleInfo = x as ScheduleInfo;
                if (scheduleInfo == null)
                    return;

                AddInfo(scheduleInfo);
                InfoCollectionView.Refresh();

                var homeViewModel = IocApp.Get<IHomeViewModel>();
                if (homeViewModel != null)
                    homeViewModel.ScheduleRemind();

                MessagePopUpPanel.Show("Message_NewSuccessfully");
            });
            ActivateItem(detailView);
            _childView.WindowState = ChildViewState.Visible;
        }

        /// <summary>
        /// Delete
        /// </summary>
        public override void Delete()
        {
            var info = GetCurrentInfo();
            if (info == null)
                return;
            // Any answer other than No goes on with the deletion.
            var result = MessageDialogView.ShowWarning(SelfView, "删除后无法恢复，确定要删除吗？");
            if (result == MessageDialogResult.No)
                return;
            // A soft delete: the record is flagged and saved rather than removed from the
            // repository.
            info.IsDeleted = true;
            _repository.Save(info);

            RemoveInfo(info);
            _infoCollectionView.Refresh();
            NotifyAll();

            var homeViewModel = IocApp.Get<IHomeViewModel>();
            if (homeViewModel != null)
                homeViewModel.ScheduleRemind();
            MessagePopUpPanel.Show("Message_DeletedSuccessfully");
        }

        /// <summary>
        /// 子窗体加载完成
        /// </summary>
        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            _childView = childWindow;
        }

        /// <summary>
        /// Filter Schedules
        /// </summary>
        /// <param name="e"></param>
        public override void FilterInfos(System.Windows.Input.KeyEventArgs e = null)
        {
            // && binds tighter than ||, so this returns on any key other than Return, or when
            // there is no view. A null event means a call from code, which always filters.
            if (e != null && e.Key != System.Windows.Input.Key.Return || InfoCollectionView == null)
                return;

            _isFilterInfos = true;
            // A copy of the current search values, so the predicate uses the values in place when
            // filtering started.
            UsingSearchList = SearchList.ToDictionary(
                searchItem => searchItem.Key,
                searchItem => searchItem.Value);
            // Schedules without a time never pass. Only the date parts are compared, so an
            // appointment late in the evening on the DateEnd day still passes.
            InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, ScheduleInfo>(
                info =>
                {
                    if (info.AppointmentTime.HasValue)
                    {
                        if (GetUsingSearchValue("DateStart").IsNotNullOrEmpty() &&
                            info.AppointmentTime.Value.Date < DateTime.Parse(GetUsingSearchValue("DateStart")).Date)
                        {
                            return false;
                        }
                        if (GetUsingSearchValue("DateEnd").IsNotNullOrEmpty() &&
                            info.AppointmentTime.Value.Date > DateTime.Parse(GetUsingSearchValue("DateEnd")).Date)
                        {
                            return false;
                        }
                        return true;
                    }
                    return false;
                }
                ));
            base.FilterInfos(e);
            _isFilterInfos = false;
        }

        /// <summary>
        /// Has known warning
        /// </summary>
        public void HasKnown(ScheduleInfo info)
        {
            // A null info is ignored. The flag is saved, but the list view is not refreshed here.
            if (info != null)
            {
                info.IsIgnoreRemind = true;
                _repository.Save(info);
            }
        }

        /// <summary>
        /// Set Search Cdtions
        /// </summary>
        public void SetSearchCondition(string dateStart, string dateEnd, bool isSetCondition=true)
        {
            // Stores both dates for the next FilterInfos. With the default true, the next
            // OnActivate keeps these dates instead of clearing them.
            SetSearchValue("DateStart", dateStart);
            SetSearchValue("DateEnd", dateEnd);
            _isSetCondition = isSetCondition;
        }
    }
}
