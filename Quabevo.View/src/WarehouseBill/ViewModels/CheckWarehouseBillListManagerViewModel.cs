/*
 * Drives a paged list screen of stock-check bills. On initialization it checks the check-bill
 * permission and, if that passes, loads page 1 through a remote list request. Filter copies the
 * user's search criteria into private filter fields and reloads from page 1. The paging buttons
 * and RetryLoadData reuse those stored filters. Each successful load rebuilds the bound
 * collection, the custom property names and the store-room choices, then calls LoadDataCompleted.
 * Filter does nothing while IsLoadDataCompleted is false. New, Modify, Delete and Read open detail
 * views or send a delete request, and a successful delete reloads page 1.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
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
using Action = System.Action;

namespace Quabevo.View.WarehouseBill.ViewModels
{
    /// <summary>
    /// 仓库管理-盘点单管理ViewModel.
    /// </summary>
    internal class CheckWarehouseBillListManagerViewModel
        : BillListManagerViewModel<CheckWarehouseBillInfo, ICheckWarehouseBillDetailViewModel>
            , ICheckWarehouseBillListManagerViewModel
    {
        #region fields

        /// <summary>
        /// Total number of pages. Zero means it is not yet known, and LoadData then computes it
        /// even when isResetPage is false.
        /// </summary>
        private int _pageCount;

        /// <summary>
        /// The 1-based page last requested. The paging handlers and RetryLoadData pass it back into
        /// LoadData.
        /// </summary>
        private int _currentPage;

        /// <summary>
        /// The last list response, kept so the success callback and InitFilterStoreRooms can read
        /// its Infos, Count and StoreRoomInfos.
        /// </summary>
        private QuabevoCheckWarehouseListResponse _quabevoListResponse;

        /// <summary>
        /// Product-name filter, set by Filter from the "ProdName" search item and sent with every
        /// list request.
        /// </summary>
        private string _filterKey;

        /// <summary>
        /// 明细查询:开始盘点时间.
        /// </summary>
        private string _filterCheckStart;

        /// <summary>
        /// 明细查询:结束盘点时间.
        /// </summary>
        private string _filterCheckEnd;

        /// <summary>
        /// 明细查询:库房名称.
        /// </summary>
        private string _filterStoreRoom;

        /// <summary>
        /// Maps store-room keys to display text. The empty-string key is the "All" entry.
        /// </summary>
        private Dictionary<string, string> _storeRooms;

        private string _oderBillNo;

        #endregion

        #region propertys

        /// <summary>
        /// 盘点单总页数.
        /// </summary>
        public int PageCount
        {
            get
            {
                return _pageCount;
            }

            set
            {
                _pageCount = value;
                NotifyOfPropertyChange(() => PageCount);
            }
        }

        /// <summary>
        /// 当前盘点单页数.
        /// </summary>
        public int CurrentPage
        {
            get
            {
                return _currentPage;
            }

            set
            {
                _currentPage = value;
                // The paging handlers assign through this property so the view is notified, then
                // pass the backing field to LoadData.
                NotifyOfPropertyChange(() => CurrentPage);
            }
        }

        /// <summary>
        /// 获取盘点单管理界面.
        /// </summary>
        public override Core.ViewModelComponent.Interfaces.IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                // The container view model is resolved from ClassFactory on every read of this
                // property.
                return ClassFactory.GetInstance<IContainerWarehouseBillManagerViewModel>();
            }
        }

        #endregion

        #region event handlers

        /// <summary>
        /// 界面初始化操作.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            var attribute = new AuthorityAttribute
            {
                Module = ModuleAuthority.CheckBillManage,
                IsNoMsg = true
            };
            // If the user lacks check-bill rights, IsNoAuthority is set and no data is loaded.
            if (!attribute.Execute())
            {
                IsNoAuthority = true;
                return;
            }

            // The list loads only when none exists yet, so a repeated initialization keeps the
            // current page and filters.
            if (Infos == null)
            {
                // 初始化盘点单
                InitData();
            }
        }
        #endregion
        /// <summary>
        /// 搜索条件值改变事件
        /// </summary>
        /// <param name="sender"></param>
        public void SearchTextPopulating(AutoCompleteBoxEx sender)
        {
            // Throttling runs before the sender check, and its throttleCancelToken is passed to
            // the tip request below.
            SearchTextThrottle();
            if (sender == null)
            {
                return;
            }

            // The text is captured here, so the request uses the text as it was when the event
            // fired.
            var key = sender.Text;
            this.QuabevoRequestIgnoreLoadingAndException(
                () =>
                    QuabevoCheckWarehouseRequestInfo.GetSearchTip(key),
                x => x.SaftyInvoke<QuabevoListSearchTipResponse>(quabevoResponse =>
                    {
                        // Each returned tip string is wrapped in a QuabevoSearchTipResponse so the
                        // list binds to its Tip property. PopulateComplete then tells the
                        // AutoCompleteBoxEx that its items are ready.
                        var tails = quabevoResponse.Infos.Select(info => new QuabevoSearchTipResponse { Tip = info }).ToList();
                        SearchTipCollectionView = CollectionViewSource.GetDefaultView(tails);
                        NotifyOfPropertyChange(() => SearchTipCollectionView);
                        sender.PopulateComplete();
                    }), throttleCancelToken);
        }

        /// <summary>
        /// 盘点单管理初始化盘点单列表.
        /// </summary>
        public void InitData()
        {
            // Always starts from page 1 with the page count recomputed, keeping whatever filters
            // are stored.
            LoadData(1, true);
        }

        #region override methods

        /// <summary>
        /// 根据个人条件重载盘点单列表.
        /// </summary>
        /// <param name="page">指定要载入的页数</param>
        /// <param name="isResetPage">是否载入总页数，默认为false.</param>
        public void LoadData(int page, bool isResetPage = false)
        {
            if (!IsInitialized)
            {
                return;
            }

            // CurrentPage is set before the request, so the view shows the requested page even if
            // the request fails, and RetryLoadData then asks for that same page.
            CurrentPage = page;
            this.QuabevoRequest(() =>
            {
                // CountOfPrePage is the page size. The four filter fields come from the last
                // Filter call and are null or empty until one has run.
                _quabevoListResponse = QuabevoCheckWarehouseRequestInfo.GetList(page, QuabevoResponseInfoBase.CountOfPrePage
                    , _filterKey, _filterCheckStart, _filterCheckEnd, _filterStoreRoom);
                return _quabevoListResponse;
            },
                           x =>
                           {
                               // Each successful load replaces the bound collection with a new
                               // ObservableCollection built from this page's infos.
                               InitInfoCollectionView(new System.Collections.ObjectModel.ObservableCollection<CheckWarehouseBillInfo>(_quabevoListResponse.Infos));
                               if (isResetPage || _pageCount == 0)
                               {
                                   // This is ceiling division. For example, Count 45 with a page
                                   // size of 20 gives 45/20 = 2, and the remainder 5 adds 1, so
                                   // there are 3 pages. A Count of 0 gives 0 pages, so the next
                                   // load recomputes the count.
                                   PageCount = _quabevoListResponse.Count / QuabevoResponseInfoBase.CountOfPrePage
                                       + (_quabevoListResponse.Count % QuabevoResponseInfoBase.CountOfPrePage > 0 ? 1 : 0);  
                               }

                               // Property names and store-room choices are rebuilt before
                               // LoadDataCompleted, so they are ready once loading counts as
                               // completed.
                               InitCustomPropNames();
                               InitFilterStoreRooms();
                               LoadDataCompleted();
                           });
        }

        /// <summary>
        /// 初始化查询条件中的库房名称.
        /// </summary>
        private void InitFilterStoreRooms()
        {
            if (_quabevoListResponse == null)
            {
                return;
            }

            // The current store-room selection is read before the dictionary is replaced and
            // written back afterwards, so rebuilding the choices does not drop it.
            var filterStoreRoom = GetSearchValue(FilterStoreRoomName);

            // The "All" entry is added first under the empty-string key, ahead of the store rooms
            // from the response.
            _storeRooms = new Dictionary<string, string>
            {
                { string.Empty, GetLanguageValue("All") }
            };
            foreach (var storeRoomInfo in _quabevoListResponse.StoreRoomInfos)
            {
                // The indexer is used, so duplicate store-room names collapse into one entry
                // instead of throwing as Add would.
                _storeRooms[storeRoomInfo.StoreRoomName] = storeRoomInfo.StoreRoomName;
            }

            NotifyOfPropertyChange(() => StoreRooms);

            SetSearchValue(FilterStoreRoomName, filterStoreRoom);
        }

        /// <summary>
        /// 重载当前页列表.
        /// </summary>
        public override void RetryLoadData()
        {
            // Reloads the same page with the stored filters and does not force a page-count reset.
            LoadData(_currentPage);
        }

        /// <summary>
        /// 从第1页重载盘点单列表.
        /// </summary>
        public override void ReLoadData()
        {
            LoadData(1, true);
        }
        #endregion
        #region page button handlers

        /// <summary>
        /// 首页按钮事件.
        /// </summary>
        public void FirstPageHandle()
        {
            // Already on the first page, so there is no reload.
            if (CurrentPage == 1)
            {
                return;
            }

            CurrentPage = 1;
            LoadData(_currentPage);
        }

        /// <summary>
        /// 上一页按钮事件.
        /// </summary>
        public void PreviousPageHandle()
        {
            // Page 1 has no previous page, so nothing happens.
            if (_currentPage <= 1)
            {
                return;
            }

            CurrentPage--;
            LoadData(_currentPage);
        }

        /// <summary>
        /// 下一页按钮事件.
        /// </summary>
        public void NextPageHandle()
        {
            // Stops at the last page. When _pageCount is 0 (an empty result), any current page is
            // at or above it, so the button does nothing.
            if (_currentPage >= _pageCount)
            {
                return;
            }

            CurrentPage++;
            LoadData(_currentPage);
        }

        /// <summary>
        /// 尾页按钮事件.
        /// </summary>
        public void LastPageHandle()
        {
            // Already on the last page, so there is no reload.
            if (CurrentPage == PageCount)
            {
                return;
            }

            CurrentPage = PageCount;
            LoadData(_currentPage);
        }
        #endregion
        #region criteria change handlers
        /// <summary>
        /// 重置查询条件.
        /// </summary>
        public override void ClearSearchOptions()
        {
            // After clearing, Filter copies the emptied criteria into the filter fields and
            // reloads page 1.
            ClearSearchListValue();
            Filter();
        }

        /// <summary>
        /// 查询条件过滤改变的事件处理.
        /// </summary>
        /// <param name="e">按键事件"Enter"则搜索，为null则直接过滤.</param>
        public void FilterInfos(KeyEventArgs e = null)
        {
            // The base handler runs for every key. Only Return, or a null argument, goes on to
            // re-query.
            base.FilterInfos(e);

            if (e != null && e.Key != Key.Return)
            {
                return;
            }

            Filter();
        }

        /// <summary>
        /// 重新查询.
        /// </summary>
        private void Filter()
        {
            if (!IsLoadDataCompleted)
            {
                return;
            }

            // Takes a snapshot of SearchList, so later edits in the search box do not change the
            // filters used by paging until the next Filter call.
            UsingSearchList = SearchList.ToDictionary(searchItem => searchItem.Key, searchItem => searchItem.Value);

            _filterKey = GetUsingSearchValue("ProdName");
            // A date that fails to parse becomes null, so no bound is sent. A parsed date is
            // re-formatted with ToShortDateString in the current culture.
            _filterCheckStart = DateTime.TryParse(GetUsingSearchValue("DateStart"), out DateTime startDate) ? startDate.ToShortDateString() : null;
            _filterCheckEnd = DateTime.TryParse(GetUsingSearchValue("DateEnd"), out DateTime endDate) ? endDate.ToShortDateString() : null;
            _filterStoreRoom = GetUsingSearchValue(FilterStoreRoomName);

            // The results change with the filters, so the list restarts at page 1 with a fresh
            // page count.
            LoadData(1, true);
        }
        #endregion
        #region overrides context menu methods

        /// <summary>
        /// 微浏览器打开
        /// </summary>
        public void OpenHelp()
        {
            const string url = "http://help.example/info/assistant.htm?source=1";
            // Opens the fixed help address through HttpHelper.
            HttpHelper.OpenUrl(url);
        }

        /// <summary>
        /// 新建盘点单.
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.CheckMesnAdd)]
        public override void New()
        {
            // 当前单据数量检查
            if (IsOverLimit(Data.Entity.QuabevoRequestInfo.QuabevoCheckLimitRequestInfo.ParamModule.SpecialStoreroomMonadCount) ||
                IsOverLimit(Data.Entity.QuabevoRequestInfo.QuabevoCheckLimitRequestInfo.ParamModule.SpecialStoreroomCurrentMonthCount))
            {
                return;
            }

            // The new-bill detail view opens only from the callback passed to
            // ViewHelper.IsCheckBillFinished.
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                ViewManager.ShowDetail<ICheckWarehouseBillDetailViewModel>(DetailViewModelMode.New);
            });
        }

        /// <summary>
        /// 修改盘点单.
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.CheckMesnEdit)]
        public override void Modify()
        {
            var current = GetCurrentInfo();
            if (!ViewHelper.HasItemSelected(current, MessagePopUpPanel))
            {
                return;
            }

            // Bills with Success status cannot be modified; a warning is shown instead of the
            // detail view.
            if (current.CheckStatus == CheckWarehouseStatus.Success)
            {
                MessageDialogView.ShowWarning(SelfView, "CheckWarehouseHaveEndMsg", MessageDialogButton.OK);
                return;
            }

            ViewManager.ShowDetail<ICheckWarehouseBillDetailViewModel>(DetailViewModelMode.Modify, current);
        }

        /// <summary>
        /// 删除盘点单.
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.CheckMesnDelete)]
        public override void Delete()
        {
            // All selected bills are deleted together after a single confirmation.
            var currents = GetCurrentInfos();
            if (!ViewHelper.HasItemsSelected(currents, MessagePopUpPanel))
            {
                return;
            }

            Delete(currents);
        }

        /// <summary>
        /// 删除指定盘点单.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="completedAction">执行后续操作处理</param>
        [AuthorityAttribute(Module = ModuleAuthority.CheckMesnDelete)]
        public void Delete(CheckWarehouseBillInfo info, Action completedAction)
        {
            // A single bill is wrapped in a list so it takes the same confirmation and request
            // path. completedAction runs after a successful delete.
            Delete(new List<CheckWarehouseBillInfo> { info }, completedAction);
        }

        /// <summary>
        /// 删除一个或多个指定盘点单.
        /// </summary>
        /// <param name="infos"></param>
        /// <param name="complatedAction">执行后续操作处理</param>
        private void Delete(List<CheckWarehouseBillInfo> infos, Action complatedAction = null)
        {
            // delete?
            var messageKey = infos.Any(r => r.CheckStatus == CheckWarehouseStatus.Success)
                ? GetLanguageValue("DeleteCheckBillMsg")
                : GetLanguageValue("DoOrNotDeleteCheckBillMsg");
            // The prompt text differs when any bill in the list has Success status. Cancel returns
            // before any request is sent.
            var result = MessageDialogView.ShowWarning(SelfView, messageKey, MessageDialogButton.OKCancel);
            if (result == MessageDialogResult.Cancel)
            {
                return;
            }

            // Only the bill numbers are sent to the delete request.
            var codes = infos.Select(r => r.BillNo).ToList();

            this.QuabevoRequest(() =>
                {
                    return QuabevoCheckWarehouseRequestInfo.Delete(codes);
                },
                x => x.SaftyInvoke<QuabevoDeleteResponse>(quabevoResponse =>
                    {
                        // On success the popup shows first, then the optional callback runs, then
                        // InitData reloads page 1 with the stored filters.
                        MessagePopUpPanel.Show("Message_DeleteSuccessfully");
                        if (complatedAction != null)
                        {
                            complatedAction();
                        }

                        InitData();
                    }));
        }

        /// <summary>
        /// 查看.
        /// </summary>
        public override void Read()
        {
            Read(GetCurrentInfo());
        }

        /// <summary>
        /// 查看指定盘点单.
        /// </summary>
        /// <param name="info"></param>
        public override void Read(CheckWarehouseBillInfo info)
        {
            // With no bill selected, the current info is null and nothing opens.
            if (info == null)
            {
                return;
            }

            // Viewing uses a separate read-only detail view model interface, not the one used for
            // new and modify.
            ViewManager.ShowDetail<IReadCheckWarehouseBillDetailViewModel>(DetailViewModelMode.ReadOnly, info);
        }
        #endregion

        /// <summary>
        /// 查询条件中的库房名称列表.
        /// </summary>
        public Dictionary<string, string> StoreRooms
        {
            get
            {
                return _storeRooms;
            }
            set
            {
                // The setter notifies the view, as InitFilterStoreRooms does after rebuilding the
                // backing field directly.
                _storeRooms = value;
                NotifyOfPropertyChange(() => StoreRooms);
            }
        }
    }


}
