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
    /// 仓库管理-入库单列表。
    /// Stock-in bill list, loaded page by page from the server like the allocate and check bill lists.
    /// </summary>
    internal class EnterWarehouseBillListManagerViewModel : BillListManagerViewModel<EnterWarehouseBillInfo, IEnterWarehouseBillDetailViewModel>,
        IEnterWarehouseBillListManagerViewModel
    {
        private int _pageCount;//页数
        private int _currentPage;//当前页
        private QuabevoEnterListResponse _quabevoListResponse;
        private string _filterKey;
        private string _filterProdKey;
        private string _filterProjectName;
        private string _filterStart;
        private string _filterEnd;
        private string _filterStoreRoom;
        private string _filterPropMappingName;
        private string _filterPropValue;

        private Dictionary<string, string> _storeRooms;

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
                return ClassFactory.GetInstance<IContainerWarehouseBillManagerViewModel>();
            }
        }

        protected override CustomPropType CustomPropModuleType
        {
            get { return CustomPropType.EnterWarehouseBill; }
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

            var attribute = new AuthorityAttribute()
            {
                Module = ModuleAuthority.EnterWarehouseBill,
                IsNoMsg = true
            };
            if (!attribute.Execute())
            {
                IsNoAuthority = true;
                return;
            }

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
            SearchTextThrottle();
            if (sender == null)
            {
                return;
            }

            var key = sender.Text;
            this.QuabevoRequestIgnoreLoadingAndException(
                () => QuabevoEnterRequestInfo.GetSearchTip(key),
                x => x.SaftyInvoke<QuabevoListSearchTipResponse>(quabevoResponse =>
                {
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

            var key = sender.Text;
            this.QuabevoRequestIgnoreLoadingAndException(
                () => QuabevoEnterRequestInfo.GetSearchProdTip(key),
                x => x.SaftyInvoke<QuabevoListSearchTipResponse>(quabevoResponse =>
                {
                    var tipList = quabevoResponse.Infos.Select(info => new QuabevoSearchTipResponse { Tip = info }).ToList();
                    SearchTipCollectionView = CollectionViewSource.GetDefaultView(tipList);
                    NotifyOfPropertyChange(() => SearchTipCollectionView);
                    sender.PopulateComplete();
                }), throttleCancelToken);
        }

        /// <summary>
        /// 初始化入库单数据。
        /// </summary>
        public void InitData()
        {
            LoadData(1, true);
        }

        /// <summary>
        /// 加载入库单数据。
        /// </summary>
        public void LoadData(int page, bool isResetPage = false)
        {
            if (!IsInitialized)
            {
                return;
            }

            CurrentPage = page;

            this.QuabevoRequest(() =>
            {
                _quabevoListResponse = QuabevoEnterRequestInfo.GetList(page, QuabevoResponseInfoBase.CountOfPrePage, _filterKey, _filterProdKey,
                    _filterProjectName, _filterStart, _filterEnd, null, _filterPropMappingName, _filterPropValue,
                    _filterStoreRoom, null, IsSearchDeleted);
                return _quabevoListResponse;
            }, x =>
            {
                InitInfoCollectionView(new ObservableCollection<EnterWarehouseBillInfo>(_quabevoListResponse.Infos));
                if (isResetPage || _pageCount == 0)
                {
                    PageCount = _quabevoListResponse.Count / QuabevoResponseInfoBase.CountOfPrePage + (_quabevoListResponse.Count % QuabevoResponseInfoBase.CountOfPrePage > 0 ? 1 : 0);
                }
                InitCustomPropNames();

                InitFilterStoreRooms();

                LoadDataCompleted();
            });
        }

        private void InitFilterStoreRooms()
        {
            if (_quabevoListResponse == null || _quabevoListResponse.StoreRoomInfos == null)
            {
                return;
            }

            var storeRoom = GetSearchValue(FilterStoreRoomName);

            _storeRooms = new Dictionary<string, string> { { "", GetLanguageValue("All") } };
            foreach (var storeRoomInfo in _quabevoListResponse.StoreRoomInfos)
            {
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
            CurrentPage = PageCount;
            LoadData(CurrentPage, false);
        }

        #region Filter

        public override void ClearSearchOptions()
        {
            ClearSearchListValue();

            Filter();
        }

        public void FilterInfos(KeyEventArgs e = null)
        {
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
            UsingSearchList = SearchList.ToDictionary(searchItem => searchItem.Key, searchItem => searchItem.Value);

            _filterKey = GetUsingSearchValue("KeyWords");
            _filterProdKey = GetUsingSearchValue("ProdKeyWords");
            _filterProjectName = GetUsingSearchValue("ProjectName");
            DateTime s;
            _filterStart = DateTime.TryParse(GetUsingSearchValue("DateStart"), out s) ? s.ToShortDateString() : null;
            DateTime e;
            _filterEnd = DateTime.TryParse(GetUsingSearchValue("DateEnd"), out e) ? e.ToShortDateString() : null;
            _filterStoreRoom = GetUsingSearchValue(FilterStoreRoomName);
            if (CustomPropNames != null && CustomPropNames.ContainsKey(GetSearchValue(FilterCustomPropName)))
            {
                _filterPropMappingName = GetSearchValue(FilterCustomPropName);
                _filterPropValue = GetSearchValue(FilterCustomPropValue);
            }
            LoadData(1, true);
        }
        #endregion

        #region Bottom
        [Authority(Module = ModuleAuthority.WarehouseBillNew)]
        public override void New()
        {
            if (IsOverLimit(QuabevoCheckLimitRequestInfo.ParamModule.Bill))
            {
                return;
            }
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                ViewHelper.ShowCustomSerialNumSettingOnce();
                ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.New);
            });
        }

        [Authority(Module = ModuleAuthority.WarehouseBillModify)]
        public override void Modify()
        {
            var info = GetCurrentInfo();
            if (!ViewHelper.HasItemSelected(info, MessagePopUpPanel))
            {
                return;
            }
            // Bills entered from a stock check or an allocation stay as their source left them.
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                if (info.EnterType == EnterType.EnterFromCheck)
                {
                    MessageDialogView.ShowWarning(SelfView, "EnterBillFromCheckMsg", MessageDialogButton.OK);
                    return;
                }
                if (info.EnterType == EnterType.EnterFromAllocate)
                {
                    MessageDialogView.ShowWarning(SelfView, "EnterBillFromAllocateMsg", MessageDialogButton.OK);
                    return;
                }
                ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.Modify, info);
            });
        }

        [Authority(Module = ModuleAuthority.DeleteEnterBill)]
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
        /// 删除指定入库单。
        /// </summary>
        [Authority(Module = ModuleAuthority.DeleteEnterBill)]
        public void Delete(EnterWarehouseBillInfo info, Action completedAction)
        {
            Delete(new List<EnterWarehouseBillInfo> { info }, completedAction);
        }

        private void Delete(List<EnterWarehouseBillInfo> infos, Action complatedAction = null)
        {
            ViewHelper.IsCheckBillFinished(this, delegate
            {
                var result = MessageDialogView.ShowWarning(SelfView, "确定要删除吗？删除之后不能再恢复！", MessageDialogButton.YesNo);
                if (result == MessageDialogResult.No)
                {
                    return;
                }

                List<string> codes = infos.Select(r => r.BillNo).ToList();

                this.QuabevoRequest(
                    () => QuabevoEnterRequestInfo.Delete(codes),
                    x => x.SaftyInvoke<QuabevoDeleteResponse>(quabevoResponse =>
                    {
                        MessagePopUpPanel.Show("Message_DeleteSuccessfully");
                        foreach (var info in infos)
                        {
                            CloseDetailViewModel(info);
                        }
                        if (complatedAction != null)
                        {
                            complatedAction();
                        }
                        InitData();
                    }));
            });
        }

        /// <summary>
        /// 关闭该入库单打开的新增/修改页面。
        /// </summary>
        public void CloseDetailViewModel(EnterWarehouseBillInfo billInfo)
        {
            CloseDetailViewModels(billInfo);
        }
        #endregion

        public override void Read()
        {
            Read(GetCurrentInfo());
        }

        public override void Read(EnterWarehouseBillInfo info)
        {
            if (info == null)
            {
                return;
            }
            ViewManager.ShowDetail<IReadEnterWarehouseBillDetailViewModel>(DetailViewModelMode.ReadOnly, info);
        }
    }
}
