/*
 * Runs the paged list of allocate bills, which can be filtered by date, product name, enter store
 * room and out store room. OnInitialize checks the WarehouseCheckIn authority and, if granted and
 * the list is empty, loads page 1. LoadData sends the current filter fields and page to
 * QuabevoAllocateRequestInfo.GetList, then rebuilds the list view, the page count and the
 * store-room choices. The filter fields are shared state: only Filter writes them and every
 * LoadData reads them, so paging keeps the last applied filter. New, Modify and Delete each run
 * inside ViewHelper.IsCheckBillFinished, and a successful delete reloads from page 1.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Quabevo.Core.Common;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.WarehouseBill;

namespace Quabevo.View.WarehouseBill.ViewModels
{
    internal class AllocateBillListManagerViewModel : BillListManagerViewModel<AllocateBillInfo, IAllocateBillDetailViewModel>,
        IAllocateBillListManagerViewModel
    {
        /// <summary>
        /// These keys serve two purposes: reading and restoring the combo selections, and picking
        /// the applied store-room filters out of UsingSearchList.
        /// </summary>
        protected readonly string FilterEnterStoreRoomName = "EnterStoreRoom";
        protected readonly string FilterOutStoreRoomName = "OutStoreRoom";
        private int _pageCount;//页数
        private int _currentPage;//当前页
        /// <summary>
        /// Kept in a field so InitFilterStoreRooms can read StoreRoomInfos from the latest response
        /// after the load callback.
        /// </summary>
        private QuabevoAllocateBillInfoListResponse _quabevoListResponse;
        /// <summary>
        /// The filter fields stay null until Filter first runs and change only there, so page moves
        /// and retries resend the last applied filter.
        /// </summary>
        private string _filterKey;
        private string _filterStart;
        private string _filterEnd;
        private string _filterEnterStoreRoom;
        private string _filterOutStoreRoom;

        /// <summary>
        /// Maps a room's value to its display text; the "" key stands for the "All" entry.
        /// </summary>
        private Dictionary<string, string> _storeRooms;

        /// <summary>
        /// 搜索框内容
        /// </summary>
        public void SearchTextPopulating(AutoCompleteBoxEx sender)
        {
            // Throttling runs before the null check, so it still happens when sender is null; the
            // tip request below passes throttleCancelToken as its cancel token.
            SearchTextThrottle();
            if (sender == null)
            {
                return;
            }

            // The text is captured now, so the request uses the text present when populating
            // started.
            var key = sender.Text;

            this.QuabevoRequestIgnoreLoadingAndException(
                () => QuabevoAllocateRequestInfo.GetSearchTip(key),
                x => x.SaftyInvoke<QuabevoListSearchTipResponse>(quabevoResponse =>
                {
                    var tipList =
                        quabevoResponse.Infos.Select(info => new QuabevoSearchTipResponse()
                        {
                            Tip = info
                        });
                    // The tips are wrapped and copied into a list before the view is built;
                    // PopulateComplete is called only after the new view is set and announced.
                    SearchTipCollectionView = CollectionViewSource.GetDefaultView(tipList.ToList());
                    NotifyOfPropertyChange(() => SearchTipCollectionView);
                    sender.PopulateComplete();
                }),
                cancelToken: throttleCancelToken);
        }

        //页数
        public int PageCount
        {
            get { return _pageCount; }
            set
            {
                _pageCount = value;
                NotifyOfPropertyChange(() => PageCount);
            }
        }
        
        //当前页
        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                NotifyOfPropertyChange(() => CurrentPage);
            }
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                // Resolved through ClassFactory on every get instead of being cached.
                return ClassFactory.GetInstance<IContainerWarehouseBillManagerViewModel>();
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            var attribute = new AuthorityAttribute()
            {
                Module = ModuleAuthority.WarehouseCheckIn,
                IsNoMsg = true
            };
            // When the check fails, IsNoAuthority is set and no data is requested.
            if (!attribute.Execute())
            {
                IsNoAuthority = true;
                return;
            }

            // Data loads only when Infos is null or empty, so an existing list is left as it is.
            if (Infos == null || Infos.Count == 0)
            {
                InitData();
            }
        }

        /// <summary>
        /// 初始化调拨单数据。
        /// </summary>
        public void InitData()
        {
            LoadData(1, true);
        }

        /// <summary>
        /// 加载调拨单数据。
        /// </summary>
        
        public void LoadData(int page, bool isResetPage = false)
        {
            // Before initialization the call is dropped entirely, and CurrentPage stays unchanged.
            if (!IsInitialized)
            {
                return;
            }

            // CurrentPage is set before the request, so RetryLoadData asks again for this same
            // page if the load fails.
            CurrentPage = page;

            this.QuabevoRequest(() =>
            {
                _quabevoListResponse = QuabevoAllocateRequestInfo.GetList(page, QuabevoResponseInfoBase.CountOfPrePage, _filterKey, _filterStart, _filterEnd, _filterEnterStoreRoom, _filterOutStoreRoom);
                return _quabevoListResponse;
            }, x =>
            {
                InitInfoCollectionView(new ObservableCollection<AllocateBillInfo>(_quabevoListResponse.Infos));
                // Plain page moves keep the existing page count; it is recomputed only on a reset,
                // or while it is still 0.
                if (isResetPage || _pageCount == 0)
                {
                    // Ceiling division: if CountOfPrePage were 20, a Count of 45 gives 2 + 1 = 3
                    // pages, a Count of 40 gives exactly 2, and a Count of 0 gives 0.
                    PageCount = _quabevoListResponse.Count / QuabevoResponseInfoBase.CountOfPrePage + (_quabevoListResponse.Count % QuabevoResponseInfoBase.CountOfPrePage > 0 ? 1 : 0);
                }
                InitCustomPropNames();

                InitFilterStoreRooms();

                // LoadDataCompleted runs last, after the list, page count and store rooms are in
                // place.
                LoadDataCompleted();
            });
        }

        private void InitFilterStoreRooms()
        {
            if (_quabevoListResponse == null)
            {
                return;
            }

            // Both selections are read before the dictionary is replaced and written back after
            // the change notice, so the chosen rooms survive the rebuild.
            string enter = GetSearchValue(FilterEnterStoreRoomName);
            string sender = GetSearchValue(FilterOutStoreRoomName);

            // Dictionary.Add throws if two rooms share a name or if a room name is empty, because
            // "" is already taken by the "All" entry.
            _storeRooms = new Dictionary<string, string> { { "", GetLanguageValue("All") } };
            foreach (var b in _quabevoListResponse.StoreRoomInfos)
            {
                _storeRooms.Add(b.StoreRoomName, b.StoreRoomName);
            }
            NotifyOfPropertyChange(() => StoreRooms);

            SetSearchValue(FilterEnterStoreRoomName, enter);
            SetSearchValue(FilterOutStoreRoomName, sender);
        }


        /// <summary>
        /// 如数据加载失败，需要重试。
        /// </summary>
        public override void RetryLoadData()
        {
            // A retry keeps the current page and the current page count.
            LoadData(CurrentPage, false);
        }

        /// <summary>
        /// 重新加数据的情景。
        /// </summary>
        public override void ReLoadData()
        {
            // A reload goes back to page 1 and recounts the pages.
            LoadData(1, true);
        }

        /// <summary>
        /// Each paging handler returns early when the move would change nothing; otherwise it sets
        /// CurrentPage and reloads that page without recounting.
        /// </summary>
        public void FirstPageHandle()
        {
            if (CurrentPage == 1)
            {
                return;
            }
            CurrentPage = 1;
            LoadData(CurrentPage, false);
        }

        public void PreviousPageHandle()
        {
            if (CurrentPage <= 1)
            {
                return;
            }
            --CurrentPage;
            LoadData(CurrentPage, false);
        }

        public void NextPageHandle()
        {
            // With PageCount 0 and CurrentPage 1, 1 >= 0 holds, so Next does nothing.
            if (CurrentPage >= PageCount)
            {
                return;
            }
            ++CurrentPage;
            LoadData(CurrentPage, false);
        }

        public void LastPageHandle()
        {
            if (CurrentPage == PageCount)
            {
                return;
            }
            CurrentPage = PageCount;
            LoadData(CurrentPage, false);
        }

        #region Filter

        public override void ClearSearchOptions()
        {
            // Clearing goes through Filter, so it has no effect while a load is still in progress.
            ClearSearchListValue();

            Filter();
        }

        public void FilterInfos(KeyEventArgs e = null)
        {
            base.FilterInfos(e);

            // The base method runs on every key, but the server filter runs only on Return or when
            // no key event is given.
            if (e != null && e.Key != Key.Return)
            {
                return;
            }

            Filter();
        }

        private void Filter()
        {
            // A filter requested while data is still loading is dropped, not queued.
            if (!IsLoadDataCompleted)
            {
                return;
            }
            // The search values are copied, so later edits to SearchList do not change the applied
            // filter until Filter runs again.
            UsingSearchList = SearchList.ToDictionary(
              searchItem => searchItem.Key,
              searchItem => searchItem.Value);

            _filterKey = GetUsingSearchValue("ProdName");
            DateTime s;
            // Dates are reparsed and reformatted with ToShortDateString; an empty or unparsable
            // value becomes null, which means no bound.
            _filterStart = DateTime.TryParse(GetUsingSearchValue("DateStart"), out s) ? s.ToShortDateString() : null;
            DateTime e;
            _filterEnd = DateTime.TryParse(GetUsingSearchValue("DateEnd"), out e) ? e.ToShortDateString() : null;
            _filterEnterStoreRoom = GetUsingSearchValue(FilterEnterStoreRoomName);
            _filterOutStoreRoom = GetUsingSearchValue(FilterOutStoreRoomName);
            // Every new filter restarts at page 1 and recounts the pages.
            LoadData(1, true);
        }
        #endregion

        #region Bottom
        [AuthorityAttribute(Module = ModuleAuthority.CreateWarehouseAllocateBill)]
        public override void New()
        {
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                ViewManager.ShowDetail<IAllocateBillDetailViewModel>(DetailViewModelMode.New, null, null);
            });
        }

        [AuthorityAttribute(Module = ModuleAuthority.UpdateWarehouseAllocateBill)]
        public override void Modify()
        {
            var info = GetCurrentInfo();
            // Modify needs exactly one current item, which ViewHelper.HasItemSelected checks
            // against MessagePopUpPanel.
            if (!ViewHelper.HasItemSelected(info, MessagePopUpPanel))
            {
                return;
            }
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                ViewManager.ShowDetail<IAllocateBillDetailViewModel>(DetailViewModelMode.Modify, info, null);
            });
        }

        [AuthorityAttribute(Module = ModuleAuthority.DeleteWarehouseAllocateBill)]
        public override void Delete()
        {
            var infos = GetCurrentInfos();
            if (!ViewHelper.HasItemsSelected(infos, MessagePopUpPanel))
            {
                return;
            }

            Delete(infos);
        }

        /// <summary>
        /// 删除发调拨单。
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.DeleteWarehouseAllocateBill)]
        public void Delete(AllocateBillInfo info, Action completedAction)
        {
            Delete(new List<AllocateBillInfo> { info }, completedAction);
        }

        private void Delete(List<AllocateBillInfo> infos, Action complatedAction = null)
        {
            ViewHelper.IsCheckBillFinished(this, delegate
            {
                var result = MessageDialogView.ShowWarning(SelfView, "DoOrNotDeleteAllocateBillMsg", MessageDialogButton.YesNo);
                // Only an explicit No cancels; any other dialog result goes on to delete.
                if (result == MessageDialogResult.No)
                {
                    return;
                }

                // Bills are deleted by BillNo, sent as a single batch.
                List<string> codes = infos.Select(r => r.BillNo).ToList();

                this.QuabevoRequest(
                    () => QuabevoAllocateRequestInfo.Delete(codes),
                    x => x.SaftyInvoke<QuabevoDeleteResponse>(quabevoResponse =>
                    {

                        MessagePopUpPanel.Show("Message_DeleteSuccessfully");
                        if (complatedAction != null)
                        {
                            // The caller's action runs before InitData, which reloads page 1 with
                            // a fresh page count.
                            complatedAction();
                        }
                        InitData();
                    }));
            });
        }
        #endregion

        public override void Read()
        {
            Read(GetCurrentInfo());
        }

        public override void Read(AllocateBillInfo info)
        {
            // A null item is ignored without any message, unlike Modify, which goes through
            // HasItemSelected.
            if (info == null)
            {
                return;
            }
            // Read-only viewing uses IReadAllocateBillDetailViewModel instead of the editing
            // detail view model.
            ViewManager.ShowDetail<IReadAllocateBillDetailViewModel>(DetailViewModelMode.ReadOnly, info, null);
        }

        public void OpenHelp()
        {
            string helpUrl = "http://help.example/info/allocate-bill-help.htm?source=1";
            HttpHelper.OpenUrl(helpUrl);
        }

        /// <summary>
        /// InitFilterStoreRooms writes the backing field and raises the notice itself, so this
        /// setter is used only by outside assignments.
        /// </summary>
        public Dictionary<string, string> StoreRooms
        {
            get
            {
                return _storeRooms;
            }
            set
            {
                _storeRooms = value;
                NotifyOfPropertyChange(() => StoreRooms);
            }
        }
    }
}
