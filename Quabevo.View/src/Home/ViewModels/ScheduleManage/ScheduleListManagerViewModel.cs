/*
 * Manages the list of schedule reminders. It loads entries that have an appointment time from
 * IScheduleInfoService, shows them newest appointment first, filters them by an optional date
 * range, and opens a detail view model in the right-hand child view to add or edit an entry.
 * Create, edit and delete all end by updating the shared collection, refreshing the view and
 * asking the home view model to recompute reminders. A date range set through SetSearchCondition
 * before activation is applied once by FilterData; later activations reset to no range.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using System.Collections.ObjectModel;
using Quabevo.View.Interface.Home;
using Quabevo.Special.Theme.Views;
using Caliburn.Micro;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.View.Home.ViewModels.ScheduleManage
{
    internal class ScheduleListManagerViewModel : ListManagerViewModel<ScheduleInfo>, IScheduleListManagerViewModel
    {
        /// <summary>
        /// Upper bound checked in New against the number of loaded entries; the dialog text repeats
        /// the same figure.
        /// </summary>
        private const int MaxScheduleCount = 30;
        private IScheduleInfoService _repository;
        /// <summary>
        /// One-shot flag: it becomes true when SetSearchCondition is called with isSetCondition
        /// left true, and the next FilterData consumes and resets it.
        /// </summary>
        private bool _isSetCondition = false;

        private System.Windows.DependencyObject _view;

        public ObservableCollection<ScheduleInfo> ScheduleInfos
        {
            get
            {
                // Built lazily on first read and shared with ForceRefreshInfosCollection, which
                // reuses the same instance afterwards.
                if (_scheduleInfos == null)
                {
                    _scheduleInfos =
                        new ObservableCollection<ScheduleInfo>(
                                  _repository.GetScheduleInfos().Where(item => item.AppointmentTime.HasValue));
                }
                return _scheduleInfos;
            }
        }

        public ScheduleListManagerViewModel(IScheduleInfoService repository)
        {
            _repository = repository;
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            ActivateItem(null);
            // The collection is reloaded before InitInfoCollectionView because that call receives
            // the field, which is still null on first activation if ScheduleInfos was never read.
            ForceRefreshInfosCollection();
            // Ties on AppointmentTime fall back to Id ascending.
            InitInfoCollectionView(_scheduleInfos,
                                   new Tuple<string, ListSortDirection>("AppointmentTime", ListSortDirection.Descending),
                                   new Tuple<string, ListSortDirection>("Id", ListSortDirection.Ascending));
            FilterData();
        }

        private bool _isFilterInfos = false;

        private ObservableCollection<ScheduleInfo> _scheduleInfos = null;
        /// <summary>
        /// The existing instance is cleared and refilled rather than replaced, so any collection
        /// view already built over it keeps tracking the new contents.
        /// </summary>
        public void ForceRefreshInfosCollection()
        {
            var newInfos =
              _repository.GetScheduleInfos().Where(item => item.AppointmentTime.HasValue);
            if (_scheduleInfos == null)
            {
                _scheduleInfos =
                    new ObservableCollection<ScheduleInfo>(newInfos);
            }
            else
            {
                _scheduleInfos.Clear();
                newInfos.Foreach(r => _scheduleInfos.Add(r));
            }
        }

        public override void FilterInfos(KeyEventArgs e = null)
        {
            // Runs on Enter or when called without a key event, and does nothing until OnActivate
            // has created the collection view.
            if ((e != null && e.Key != Key.Return) || InfoCollectionView == null)
            {
                return;
            }
            _isFilterInfos = true;
            // Copies the current search values so the predicate reads one fixed set of conditions
            // for this filtering pass.
            UsingSearchList = SearchList.ToDictionary(searchItem => searchItem.Key, searchItem => searchItem.Value);
            InfoCollectionViewFilter(p => p.SaftyGetProperty(
                (ScheduleInfo info) =>
                {
                    if (info.AppointmentTime != null)
                    {
                        if (GetUsingSearchValue("DateStart").IsNotNullOrEmpty())
                        {
                            // Only the date parts are compared, so both bounds are inclusive: an
                            // appointment late in the evening of the DateEnd day still passes. A
                            // non-empty value that DateTime.Parse cannot read throws.
                            if (info.AppointmentTime.Value.Date <
                                DateTime.Parse(GetUsingSearchValue("DateStart")).Date)
                            {
                                return false;
                            }
                        }
                        if (GetUsingSearchValue("DateEnd").IsNotNullOrEmpty())
                        {
                            if (info.AppointmentTime.Value.Date >
                                DateTime.Parse(GetUsingSearchValue("DateEnd")).Date)
                            {
                                return false;
                            }
                        }
                        return true;
                    }
                    // Entries without an appointment time never pass the filter.
                    return false;
                }));
            base.FilterInfos(e);
            _isFilterInfos = false;
        }

        public override void Modify()
        {
            var viewModel = ClassFactory.GetInstance<IScheduleDetailViewModel>();
            if (viewModel == null)
            {
                return;
            }
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }

            // The callback runs when the detail view finishes and first returns the child view to
            // StaticMain. If a ScheduleInfo came back, it replaces the selected entry by removing
            // it and adding the returned one, then refreshes the view so the sort and filter apply
            // to it.
            viewModel.LoadModify<ScheduleInfo>(currentInfo, x =>
            {
                if (_childView == null)
                {
                    return;
                }
                _childView.WindowState = ChildViewState.StaticMain;
                if (x == null)
                {
                    return;
                }
                var modifiedInfo = x as ScheduleInfo;
                if (modifiedInfo == null)
                {
                    return;
                }
                RemoveInfo(currentInfo);
                AddInfo(modifiedInfo);
                InfoCollectionView.Refresh();
                var homeViewModel = ClassFactory.GetInstance<IHomeViewModel>();
                if (homeViewModel != null)
                {
                    homeViewModel.ScheduleRemind();
                }
                MessagePopUpPanel.Show("Message_ModifySuccessfully");
            });
            // The detail view model is activated and shown on the right only after the callback is
            // registered.
            ActivateItem(viewModel);
            _childView.WindowState = ChildViewState.Right;
        }

        public override void New()
        {
            // With 30 or more entries already loaded, the dialog is shown and no detail view
            // opens.
            if (Infos != null && Infos.Count >= MaxScheduleCount)
            {
                MessageDialogView.ShowDialog(SelfView, "日程上限为30条，可以删除已过期日程释放空间。",
                                             MessageDialogButton.OK,
                                             MessageDialogImage.Information);
                return;
            }
            var viewModel = ClassFactory.GetInstance<IScheduleDetailViewModel>();
            if (viewModel == null)
            {
                return;
            }
            // The new entry starts with the current time; entries without one would be dropped by
            // the loader and by the filter.
            var newInfo = new ScheduleInfo() { AppointmentTime = DateTime.Now };

            viewModel.LoadNew<ScheduleInfo>(newInfo, x =>
            {
                if (_childView == null)
                {
                    return;
                }
                _childView.WindowState = ChildViewState.StaticMain;
                if (x == null)
                {
                    return;
                }
                var newModifiedInfo = x as ScheduleInfo;
                if (newModifiedInfo == null)
                {
                    return;
                }
                AddInfo(newModifiedInfo);
                InfoCollectionView.Refresh();
                var homeViewModel = ClassFactory.GetInstance<IHomeViewModel>();
                if (homeViewModel != null)
                {
                    homeViewModel.ScheduleRemind();
                }
                MessagePopUpPanel.Show("Message_NewSuccessfully");
            });
            ActivateItem(viewModel);
            _childView.WindowState = ChildViewState.Right;
        }

        public override void Delete()
        {
            var toDeleteInfo = GetCurrentInfo();
            if (toDeleteInfo == null)
            {
                return;
            }
            // Only an explicit Cancel result stops the deletion.
            if (MessageDialogView.ShowWarning(SelfView, "删除后无法恢复，确定要删除吗？", MessageDialogButton.OKCancel) ==
                MessageDialogResult.Cancel)
            {
                return;
            }

            // The entry is removed from storage before it is removed from the in-memory list. Of
            // the three actions, only Delete publishes ScheduleCountChangedEventMessage.
            _repository.DeleteScheduleInfo(toDeleteInfo);
            RemoveInfo(toDeleteInfo);
            InfoCollectionView.Refresh();
            var homeViewModel = ClassFactory.GetInstance<IHomeViewModel>();
            if (homeViewModel != null)
            {
                homeViewModel.ScheduleRemind();
            }
            var eventAggregator = ClassFactory.GetInstance<IEventAggregator>();
            eventAggregator.Publish(new ScheduleCountChangedEventMessage());
            MessagePopUpPanel.Show("Message_DeletedSuccessfully");
        }

        public void FilterData()
        {
            // A pending range from SetSearchCondition is applied and then discarded. Otherwise
            // both bounds are cleared before filtering, so every dated entry is shown.
            if (_isSetCondition)
            {
                FilterInfos();
                _isSetCondition = false;
            }
            else
            {
                SetSearchCondition(string.Empty, string.Empty, false);
                FilterInfos();
            }
        }

        public void MessagePopupLoaded(PopUpPanelControl popup)
        {
            // Stores the popup used for the success messages after add, edit and delete.
            MessagePopUpPanel = popup;
        }

        /// <summary>
        /// Empty strings mean no bound, since the filter skips empty values.
        /// </summary>
        public void SetSearchCondition(string dateStart, string dateEnd, bool isSetCondition = true)
        {
            SetSearchValue("DateStart", dateStart);
            SetSearchValue("DateEnd", dateEnd);
            _isSetCondition = isSetCondition;
        }
    }
}
