/*
 * Holds the server-side paging, filtering, search tips and delete flow shared by the stock-in and
 * stock-out bill lists, and leaves the actual requests to subclasses through the abstract members.
 * OnInitialize checks ListAuthority and loads page one. LoadData asks GetList for a page and keeps
 * the response in _quabevoListResponse. Its callback then fills the list, recomputes PageCount
 * when needed, refreshes custom property names and store rooms, and marks loading complete. Filter
 * copies the search inputs into the protected _filter fields that GetList sends, reloads from page
 * one, and does nothing until a load has completed.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Quabevo.Core.Common;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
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
    /// <summary>
    /// What the stock-in and stock-out bill lists share: loaded page by page from the server like the allocate and check
    /// bill lists, with store rooms, search tips, filters and delete.
    /// </summary>
    internal abstract class WarehouseBillListManagerViewModel<T, TDetail, TResponse> : BillListManagerViewModel<T, TDetail>
        where T : BillInfo
        where TDetail : IDetailViewModel
        where TResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// Recomputed only on a reset load or while still zero, so paging keeps the count from the
        /// last filtered load.
        /// </summary>
        private int _pageCount;//页数
        private int _currentPage;//当前页
        /// <summary>
        /// Written inside the request and read afterwards by the callback and by
        /// InitFilterStoreRooms.
        /// </summary>
        private TResponse _quabevoListResponse;
        /// <summary>
        /// These hold the values from the last Filter run, and GetList sends them with every page
        /// request, so paging keeps that filter even if the search inputs have changed since.
        /// </summary>
        protected string _filterKey;
        protected string _filterProdKey;
        protected string _filterProjectName;
        protected string _filterStart;
        protected string _filterEnd;
        protected string _filterStoreRoom;
        protected string _filterPropMappingName;
        protected string _filterPropValue;

        private Dictionary<string, string> _storeRooms;

        /// <summary>列表的查看权限</summary>
        protected abstract ModuleAuthority ListAuthority { get; }

        /// <summary>按当前筛选条件向服务器请求一页单据</summary>
        protected abstract TResponse GetList(int page);

        protected abstract IList<T> InfosOf(TResponse response);

        protected abstract int CountOf(TResponse response);

        protected abstract IList<StoreRoomInfo> StoreRoomsOf(TResponse response);

        protected abstract QuabevoListSearchTipResponse GetSearchTip(string key);

        protected abstract QuabevoListSearchTipResponse GetSearchProdTip(string key);

        protected abstract QuabevoDeleteResponse RequestDelete(List<string> codes);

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

        /// <summary>
        /// Resolved from ClassFactory on every read rather than cached.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                return ClassFactory.GetInstance<IContainerWarehouseBillManagerViewModel>();
            }
        }

        public Dictionary<string, string> StoreRooms
        {
            get { return _storeRooms; }
            set
            {
                _storeRooms = value;
                NotifyOfPropertyChange(() => StoreRooms);
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // IsNoMsg keeps the check silent; a failure only sets IsNoAuthority and skips loading.
            var attribute = new AuthorityAttribute()
            {
                Module = ListAuthority,
                IsNoMsg = true
            };
            if (!attribute.Execute())
            {
                IsNoAuthority = true;
                return;
            }

            // A list that already holds bills is not reloaded here.
            if (Infos == null || Infos.Count == 0)
            {
                InitData();
            }
        }

        /// <summary>
        /// 搜索框内容
        /// </summary>
        public void SearchTextPopulating(AutoCompleteBoxEx sender)
        {
            // The throttle runs before the null check, and the request below is passed
            // throttleCancelToken.
            SearchTextThrottle();
            if (sender == null)
            {
                return;
            }

            // The text is read before the request starts, so the tips belong to the key as it was
            // typed at that moment.
            var key = sender.Text;
            this.QuabevoRequestIgnoreLoadingAndException(
                () => GetSearchTip(key),
                x => x.SaftyInvoke<QuabevoListSearchTipResponse>(quabevoResponse =>
                {
                    // Each tip string is wrapped in a QuabevoSearchTipResponse for the drop-down,
                    // and PopulateComplete tells the box that the list is ready.
                    var tipList = quabevoResponse.Infos.Select(info => new QuabevoSearchTipResponse { Tip = info }).ToList();
                    SearchTipCollectionView = CollectionViewSource.GetDefaultView(tipList);
                    NotifyOfPropertyChange(() => SearchTipCollectionView);
                    sender.PopulateComplete();
                }), throttleCancelToken);
        }

        /// <summary>
        /// 产品搜索框内容
        /// </summary>
        public void SearchProdTextPopulating(AutoCompleteBoxEx sender)
        {
            SearchTextThrottle();
            if (sender == null)
            {
                return;
            }

            // Same flow as SearchTextPopulating, but for product tips and the product tip view.
            var key = sender.Text;
            this.QuabevoRequestIgnoreLoadingAndException(
                () => GetSearchProdTip(key),
                x => x.SaftyInvoke<QuabevoListSearchTipResponse>(quabevoResponse =>
                {
                    var tipList = quabevoResponse.Infos.Select(info => new QuabevoSearchTipResponse { Tip = info }).ToList();
                    SearchProdTipCollectionView = CollectionViewSource.GetDefaultView(tipList);
                    NotifyOfPropertyChange(() => SearchProdTipCollectionView);
                    sender.PopulateComplete();
                }), throttleCancelToken);
        }

        /// <summary>
        /// 初始化单据数据。
        /// </summary>
        public void InitData()
        {
            // Page one, with PageCount recomputed.
            LoadData(1, true);
        }

        /// <summary>
        /// 加载单据数据。
        /// </summary>
        public void LoadData(int page, bool isResetPage = false)
        {
            // Calls made before initialization are dropped; OnInitialize triggers the first load.
            if (!IsInitialized)
            {
                return;
            }

            // Set before the request, so CurrentPage shows the requested page even if the load
            // fails, and RetryLoadData then asks for that page again.
            CurrentPage = page;

            this.QuabevoRequest(() =>
            {
                _quabevoListResponse = GetList(page);
                return _quabevoListResponse;
            }, x =>
            {
                // The callback ignores its argument and reads the response that the request stored
                // in the field.
                InitInfoCollectionView(new ObservableCollection<T>(InfosOf(_quabevoListResponse)));
                if (isResetPage || _pageCount == 0)
                {
                    // Ceiling division of the total count by the page size: with a page size of
                    // 20, 45 bills give 2 + 1 = 3 pages, 40 give exactly 2, and 0 give 0.
                    PageCount = CountOf(_quabevoListResponse) / QuabevoResponseInfoBase.CountOfPrePage + (CountOf(_quabevoListResponse) % QuabevoResponseInfoBase.CountOfPrePage > 0 ? 1 : 0);
                }
                InitCustomPropNames();

                InitFilterStoreRooms();

                LoadDataCompleted();
            });
        }

        private void InitFilterStoreRooms()
        {
            if (_quabevoListResponse == null || StoreRoomsOf(_quabevoListResponse) == null)
            {
                return;
            }

            // The selected store room is saved before the dictionary is replaced and written back
            // afterwards, so a reload keeps the user's choice.
            var storeRoom = GetSearchValue(FilterStoreRoomName);

            _storeRooms = new Dictionary<string, string> { { "", GetLanguageValue("All") } };
            foreach (var storeRoomInfo in StoreRoomsOf(_quabevoListResponse))
            {
                // Indexing by name keeps one entry per store room name even if the response
                // repeats a name; the All entry stays first.
                _storeRooms[storeRoomInfo.StoreRoomName] = storeRoomInfo.StoreRoomName;
            }
            NotifyOfPropertyChange(() => StoreRooms);

            SetSearchValue(FilterStoreRoomName, storeRoom);
        }

        /// <summary>
        /// 如数据加载失败，需要重试。
        /// </summary>
        public override void RetryLoadData()
        {
            LoadData(CurrentPage, false);
        }

        /// <summary>
        /// 重新加数据的情景。
        /// </summary>
        public override void ReLoadData()
        {
            LoadData(1, true);
        }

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
            // The page moves before the load, so the pager updates at once.
            --CurrentPage;
            LoadData(CurrentPage, false);
        }

        public void NextPageHandle()
        {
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
            // Jumps straight to the last page counted by the latest reset load.
            CurrentPage = PageCount;
            LoadData(CurrentPage, false);
        }

        #region Filter

        public override void ClearSearchOptions()
        {
            // Clearing the inputs alone would leave the old _filter fields in use; Filter copies
            // the cleared values and reloads.
            ClearSearchListValue();

            Filter();
        }

        public void FilterInfos(KeyEventArgs e = null)
        {
            // The base handler runs on every key; only Return, or a call without a key event,
            // applies the filter.
            base.FilterInfos(e);

            if (e != null && e.Key != Key.Return)
            {
                return;
            }

            Filter();
        }

        private void Filter()
        {
            if (!IsLoadDataCompleted)
            {
                return;
            }
            // Snapshot of the inputs taken at the moment of filtering; the keyword, date and store
            // room fields below read from this copy.
            UsingSearchList = SearchList.ToDictionary(searchItem => searchItem.Key, searchItem => searchItem.Value);

            _filterKey = GetUsingSearchValue("KeyWords");
            _filterProdKey = GetUsingSearchValue("ProdKeyWords");
            _filterProjectName = GetUsingSearchValue("ProjectName");
            DateTime s;
            // Dates are parsed and rewritten in the current culture's short date format; text that
            // does not parse is sent as null instead.
            _filterStart = DateTime.TryParse(GetUsingSearchValue("DateStart"), out s) ? s.ToShortDateString() : null;
            DateTime e;
            _filterEnd = DateTime.TryParse(GetUsingSearchValue("DateEnd"), out e) ? e.ToShortDateString() : null;
            _filterStoreRoom = GetUsingSearchValue(FilterStoreRoomName);
            // The custom property filter is taken only when the chosen name is one of
            // CustomPropNames.
            if (CustomPropNames != null && CustomPropNames.ContainsKey(GetSearchValue(FilterCustomPropName)))
            {
                _filterPropMappingName = GetSearchValue(FilterCustomPropName);
                _filterPropValue = GetSearchValue(FilterCustomPropValue);
            }
            // A new filter always starts at page one with PageCount recomputed.
            LoadData(1, true);
        }
        #endregion

        #region Delete
        protected void Delete(List<T> infos, Action complatedAction = null)
        {
            ViewHelper.IsCheckBillFinished(this, delegate
            {
                // The confirmation and the request run only inside the IsCheckBillFinished
                // callback; answering No ends the delete.
                var result = MessageDialogView.ShowWarning(SelfView, "确定要删除吗？删除之后不能再恢复！", MessageDialogButton.YesNo);
                if (result == MessageDialogResult.No)
                {
                    return;
                }

                // The server deletes by bill number.
                List<string> codes = infos.Select(r => r.BillNo).ToList();

                this.QuabevoRequest(
                    () => RequestDelete(codes),
                    x => x.SaftyInvoke<QuabevoDeleteResponse>(quabevoResponse =>
                    {
                        MessagePopUpPanel.Show("Message_DeleteSuccessfully");
                        foreach (var info in infos)
                        {
                            // Open detail screens of the deleted bills are closed only after the
                            // server confirms the delete.
                            CloseDetailViewModel(info);
                        }
                        if (complatedAction != null)
                        {
                            complatedAction();
                        }
                        // Reloads from page one, since the current page may now be short or gone.
                        InitData();
                    }));
            });
        }

        /// <summary>
        /// 关闭该单据打开的新增/修改页面。
        /// </summary>
        public void CloseDetailViewModel(T billInfo)
        {
            CloseDetailViewModels(billInfo);
        }
        #endregion
    }
}
