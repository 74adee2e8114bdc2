/*
 * Loads, pages, filters and edits the customer list and opens the customer windows from it.
 * LoadData is the hub: it asks the server for the sub-account list and one page of customers, then
 * rebuilds the grid, page count and custom-property names on the response. Filter copies the
 * search boxes into the private filter fields that LoadData sends, so a search takes effect only
 * after Filter runs. New, Modify, Read, Delete, Import, Export and the other actions each work on
 * the selected rows, then mostly reload the list on success. New and Modify store a close check in
 * _checkCloseStrategy, which the child window's PreviewClose handler asks and CloseChildView
 * clears.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.Authority;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Authority;
using Quabevo.View.Interface.Product;
using Quabevo.View.ListImportExport;
using Microsoft.Win32;
using Microsoft.Windows.Controls;
namespace Quabevo.View.Customer.ViewModels
{
    /// <summary>
    /// Customer list screen; the grid items, search list and custom-property helpers come from the
    /// generic ListManagerViewModel base.
    /// </summary>
    internal class CustomerListManagerViewModel : ListManagerViewModel<CustomerInfo>, ICustomerListManagerViewModel//客户列表管理视图模型
    {
        /// <summary>
        /// Key of the free-text customer search box in the search list, read by Filter through
        /// GetUsingSearchValue.
        /// </summary>
        private const string FilterCustomer = "Customer";//过滤客户
        /// <summary>
        /// Key of the sub-account search box; InitFilterChildAcount saves and restores its value
        /// when the sub-account list is rebuilt.
        /// </summary>
        protected readonly string FilterChildAccountName = "ChildAccount";//过滤子账号
        /// <summary>
        /// Set only by LoadData on a reset or while still zero; NextPageHandle and LastPageHandle
        /// use it as the upper bound.
        /// </summary>
        private int _pageCount;
        private int _currentPage;
        private ICollectionView _searchTipCollectionView;

        /// <summary>
        /// Last customer list response; InitCustomPropNames reads its CustomProps, and returns
        /// early while this is still null.
        /// </summary>
        private QuabevoCustomerListResponse _quabevoListResponse;
        private IDictionary<string, string> _displayState;//显示状态
        private string _filterKey;//查询关键字
        private string _filterPropMappingName;//过滤客户属性名
        private string _filterPropValue;//过滤客户属性值
        private string _filterNextContactDateStart;//过滤下次联系日期起始日期
        private string _filterNextContactDateEnd;//过滤下次联系日期结束日期
        /// <summary>
        /// The filter fields below are written only by Filter and ClearSearchListValue and read by
        /// each LoadData, so paging keeps the last search.
        /// </summary>
        private string _filterChildAccount;//过滤子账号
        /// <summary>
        /// Server code for the display state, set by Filter: "2" for all, "0" for shown, "1" for
        /// hidden. Until Filter first runs it is null.
        /// </summary>
        private string _filterDisplayState;//过滤显示状态

        /// <summary>
        /// Set by New and Modify so closing the child window first asks the detail view whether it
        /// may leave; null means close freely.
        /// </summary>
        private Func<bool> _checkCloseStrategy;

        /// <summary>
        /// 页数
        /// </summary>
        public int PageCount
        {
            get { return _pageCount; }
            set
            {
                _pageCount = value;
                this.NotifyOfPropertyChange(() => PageCount);
            }
        }

        /// <summary>
        /// 当前页数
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
                this.NotifyOfPropertyChange(() => CurrentPage);
            }
        }

        protected override CustomPropType CustomPropModuleType
        {
            get { return CustomPropType.CustomerCustomPropInfo; }
        }

        /// <summary>
        /// The container that shows the list (the customer container of the menu's 客户, or the supplier container's
        /// tree); the supplier container before either has shown it.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                // Falls back to the supplier container from ClassFactory while this view model has
                // no container parent.
                return Parent as IContainerManagerViewModel ?? ClassFactory.GetInstance<IContainerSupplierManagerViewModel>();
            }
        }

        /// <summary>
        /// 在初始化时执行
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Keys are the localized labels shown to the user; the All entry maps to an empty
            // value, which Filter also treats as all.
            DisplayState = new Dictionary<string, string>
                               {
                                   {ScreenViewModel.GetLanguageValue("All"), ""},
                                   {ScreenViewModel.GetLanguageValue("Display"), ScreenViewModel.GetLanguageValue("Display")},
                                   {ScreenViewModel.GetLanguageValue("Hide"), ScreenViewModel.GetLanguageValue("Hide")}
                               };//搜索条件 显示状态
            // The search box starts on Display, but _filterDisplayState stays null until Filter
            // runs, so the first load does not send "0".
            SetSearchValue("DisplayState", ScreenViewModel.GetLanguageValue("Display"));
            // Loads only when no list exists yet, so a second initialize keeps the rows already
            // shown.
            if (Infos == null)
            {
                InitData();
            }
        }

        /// <summary>
        /// 查询提示获取 立即可见
        /// </summary>
        public ICollectionView SearchTipCollectionView
        {
            get { return _searchTipCollectionView; }
            set
            {
                _searchTipCollectionView = value;
                this.NotifyOfPropertyChange(() => SearchTipCollectionView);
            }
        }

        /// <summary>
        /// 正在输入查询值
        /// </summary>
        public void SearchTextPopulating(AutoCompleteBoxEx sender)
        {
            // Throttles typing so that only the last of quick key presses sends a request;
            // throttleCancelToken below ties the request to this throttle.
            SearchTextThrottle();//限制输入，减少查询提示次数
            // Clears the old tips before the request so stale suggestions are not shown while
            // waiting.
            SearchTipCollectionView = null;
            // The text is read now, before the request runs, so later typing does not change the
            // key sent.
            var key = sender.Text;
            this.QuabevoRequestIgnoreLoadingAndException(() =>
            {
                return QuabevoCustomerRequestInfo.GetSearchTip(key);
            }, x =>
            {
                x.SaftyInvoke<QuabevoListSearchTipResponse>(quabevoResponse =>
                {
                    // Wraps each returned tip string in a QuabevoSearchTipResponse so the box can
                    // bind to its Tip property.
                    var list = quabevoResponse.Infos.Select(info => new QuabevoSearchTipResponse { Tip = info }).ToList();
                    SearchTipCollectionView = CollectionViewSource.GetDefaultView(list);
                    // Tells the box the tip list is ready; this runs only inside SaftyInvoke, when
                    // the response is of the expected type.
                    sender.PopulateComplete();
                });
            }, throttleCancelToken);
        }

        /// <summary>
        /// 初始化客户列表
        /// </summary>
        public void InitData()
        {
            // Page one with a reset, so the page count is recomputed from this response.
            LoadData(1, true);
        }

        /// <summary>
        /// 获取客户列表Response
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        protected virtual QuabevoCustomerListResponse GetQuabevoCustomerListResponse(int page)
        {
            // Same filters as LoadData, but it passes null for the two-way binding filter and the
            // display state "0".
            return QuabevoCustomerRequestInfo.GetList(page, QuabevoResponseInfoBase.CountOfPrePage, _filterKey, _filterPropMappingName,
                                                               _filterPropValue, _filterNextContactDateStart, _filterNextContactDateEnd,
                                                               _filterChildAccount, null, "0");
        }

        /// <summary>
        /// 双向绑定查询，有值表示已双向绑定，没值表示未双向绑定，null表示不使用查询
        /// </summary>
        public BindTwoWay? BindTwoWay { get; set; }




        /// <summary>
        /// 读取指定页的客户
        /// </summary>
        /// <param name="page"></param>
        /// <param name="isResetView">是否需要重置分页相关的数据</param>
        public void LoadData(int page, bool isResetView = false)
        {
            // Does nothing before the screen is initialized, so early page or filter calls are
            // dropped, not queued.
            if (!IsInitialized)
            {
                return;
            }
            // The page number is set before the request, so the pager shows the new page even
            // while loading or if the request fails.
            CurrentPage = page;
            this.QuabevoRequest(() =>
            {
                // The sub-account list is fetched on every load so the sub-account search box
                // follows changes on the server.
                QuabevoChildAccountInfoListResponse quabevoChildAccountInfoListResponse = QuabevoChildAccountRequestInfo.GetList();
                this.NotifyOfPropertyChange(() => ChildAccounts);
                InitFilterChildAcount(quabevoChildAccountInfoListResponse.Infos);
                // The response is kept in the field because the success callback and
                // InitCustomPropNames read it there.
                _quabevoListResponse = QuabevoCustomerRequestInfo.GetList(page, QuabevoResponseInfoBase.CountOfPrePage, _filterKey, _filterPropMappingName,
                                                               _filterPropValue, _filterNextContactDateStart, _filterNextContactDateEnd,
                                                               _filterChildAccount, BindTwoWay,
                                                               _filterDisplayState);
                return _quabevoListResponse;
            }, x =>
            {
                // A success clears the network-error state that RetryLoadData recovers from.
                IsNetError = false;
                InitInfoCollectionView(new ObservableCollection<CustomerInfo>(_quabevoListResponse.Infos));

                // Paging keeps the first count; only a reset or a zero count recomputes it, so
                // count changes while paging do not move the pager.
                if (isResetView || _pageCount == 0)
                {
                    // Rounds up: with a page size of 20 and 45 records, 45 / 20 = 2 and the
                    // remainder 5 adds 1, giving 3 pages.
                    PageCount = _quabevoListResponse.Count / QuabevoResponseInfoBase.CountOfPrePage + (_quabevoListResponse.Count % QuabevoResponseInfoBase.CountOfPrePage > 0 ? 1 : 0);
                }

                // Custom-property names come from this same response, so they are rebuilt after
                // each load.
                InitCustomPropNames();
                LoadDataCompleted();
            });
        }


        /// <summary>
        /// Rebuilds the sub-account choices, keyed by login name and shown as "name（login name）". A
        /// duplicate login name overwrites the earlier entry, so the last one wins.
        /// </summary>
        private void InitFilterChildAcount(IList<ChildAccountInfo> childAccountInfos)
        {
            // The current choice is saved first because replacing the dictionary can clear the
            // bound selection; it is put back after.
            var childAccount = GetSearchValue(FilterChildAccountName);
            ChildAccounts = new Dictionary<string, string>();
            childAccountInfos.Foreach(info => ChildAccounts[info.LoginName] = string.Format("{0}（{1}）",
                                                                                               info.Name,
                                                                                               info.LoginName));
            this.NotifyOfPropertyChange(() => ChildAccounts);
            SetSearchValue(FilterChildAccountName, childAccount);
        }


        /// <summary>
        /// 初始化客户自定义属性名称
        /// </summary>
        public override void InitCustomPropNames()
        {
            if (_quabevoListResponse == null)
            {
                return;
            }
            // Name and value are read before CustomPropInfos is replaced, as the rebuild below can
            // reset the bound boxes.
            var filterCustomPropName = GetSearchValue(FilterCustomPropName);
            var filterCustomPropValue = GetSearchValue(FilterCustomPropValue);
            CustomPropInfos = new ObservableCollection<CustomPropInfo>(_quabevoListResponse.CustomProps);
            InitCustomPropNamesInner();
            if (filterCustomPropName.IsNullOrEmpty())
            {
                return;
            }
            // The saved choice is restored only if the new response still has that property;
            // otherwise the box keeps what the rebuild left.
            if (CustomPropNames.ContainsKey(GetSearchValue(FilterCustomPropName)))
            {
                SetSearchValue(FilterCustomPropName, filterCustomPropName);
                SetSearchValue(FilterCustomPropValue, filterCustomPropValue);
                // Moves the value editor to the position of the restored property name.
                SetSelectedPropIndex();
            }
        }


        /// <summary>
        /// 说说属性名改变时的处理
        /// </summary>
        public override void SelectCustomProp()
        {
            // Ignores names not in the current list, such as an empty box after a clear.
            if (!CustomPropNames.ContainsKey(GetSearchValue(FilterCustomPropName)))
            {
                return;
            }
            // The index is the number of entries before the chosen key in the dictionary's order:
            // with keys A, B, C and B chosen, only A is taken, giving 1.
            var index = CustomPropNames.TakeWhile(prop => prop.Key != GetSearchValue(FilterCustomPropName)).Count();
            SelectedPropIndex = index;
            // SearchList is raised again so the value box bound to it picks up the new property's
            // editor.
            this.NotifyOfPropertyChange(() => SearchList);
            SetSearchValue(FilterCustomPropValue, null);//设置当搜索属性名为空时，搜索属性值被置为空，否则可能导致查询时抛出异常。
        }

        /// <summary>
        /// 重试读取指定页的客户
        /// </summary>
        public override void RetryLoadData()
        {
            // Reloads the page last asked for, without a reset, so the page count stays as it is.
            LoadData(_currentPage);
        }

        /// <summary>
        /// 刷新客户列表
        /// </summary>
        public override void ReLoadData()
        {
            // Back to page one with a reset, so the page count is recomputed.
            LoadData(1, true);
        }

        /// <summary>
        /// 转至列表首页
        /// </summary>
        public virtual void FirstPageHandle()
        {
            // Already on the first page: no request is sent.
            if (CurrentPage == 1)
            {
                return;
            }

            CurrentPage = 1;
            // LoadData sets CurrentPage again to the same value before the request.
            LoadData(_currentPage);
        }

        /// <summary>
        /// 转至列表上一页
        /// </summary>
        public virtual void PreviousPageHandle()
        {
            // Stays on page one; never asks for page zero.
            if (_currentPage <= 1)
            {
                return;
            }

            CurrentPage--;
            LoadData(_currentPage);
        }

        /// <summary>
        /// 转至列表下一页
        /// </summary>
        public virtual void NextPageHandle()
        {
            // Stops at the last page known from the first load; with PageCount still zero, the
            // check is _currentPage >= 0, so Next sends no request.
            if (_currentPage >= _pageCount)
            {
                return;
            }

            CurrentPage++;
            LoadData(_currentPage);
        }

        /// <summary>
        /// 转至列表末页
        /// </summary>
        public virtual void LastPageHandle()
        {
            // Compares with PageCount as the first load set it; a zero count would load page zero.
            if (CurrentPage == PageCount)
            {
                return;
            }

            CurrentPage = PageCount;
            LoadData(_currentPage);
        }



        /// <summary>
        /// 显示状态
        /// </summary>
        public IDictionary<string, string> DisplayState
        {
            get { return _displayState; }
            set
            {
                _displayState = value;
                this.NotifyOfPropertyChange(() => DisplayState);
            }
        }

        /// <summary>
        /// Filled by InitFilterChildAcount on each load; keys are login names, values the display
        /// text.
        /// </summary>
        public IDictionary<string, string> ChildAccounts { get; set; }

        /// <summary>
        /// 清除所有搜索值，并重新加载
        /// </summary>
        public override void ClearSearchOptions()
        {
            // Clears then filters, so the reload uses the cleared boxes; Filter does nothing until
            // the first load has completed.
            ClearSearchListValue();
            Filter();
        }


        /// <summary>
        /// 清空搜索值
        /// </summary>
        public override void ClearSearchListValue()
        {
            base.ClearSearchListValue();
            // Only these three are cleared here; the dates, sub-account and display state are read
            // again by the next Filter.
            _filterKey = _filterPropMappingName = _filterPropValue = null;
            // The display state goes back to Display, not All, matching the start-up default.
            SetSearchValue("DisplayState", ScreenViewModel.GetLanguageValue("Display"));
        }


        /// <summary>
        /// 查询
        /// </summary>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            // From a key event only Enter searches; a call with no event, such as a button, always
            // goes on.
            if (e != null && e.Key != Key.Return)
            {
                return;
            }

            // No grid yet means no first load has finished, so there is nothing to filter.
            if (InfoCollectionView == null)
            {
                return;
            }

            Filter();
        }

        protected virtual void Filter()
        {
            // Filtering during a load is ignored, so the fields below are not changed while a
            // request still uses them.
            if (!IsLoadDataCompleted)
            {
                return;
            }
            // Snapshots the boxes as the searched values; the GetUsingSearchValue calls below read
            // this copy.
            UsingSearchList = SearchList.ToDictionary(searchItem => searchItem.Key, searchItem => searchItem.Value); //设置为现用搜索列表

            string propMappingName = null;
            string filterPropValue = null;
            // The custom property filter applies only when the chosen name is in the current list;
            // otherwise both parts go as null.
            if (CustomPropNames.ContainsKey(GetSearchValue(FilterCustomPropName)))
            {
                propMappingName = GetSearchValue(FilterCustomPropName);

                // The value comes from the live box, not the snapshot, together with the name
                // above.
                filterPropValue = GetSearchValue(FilterCustomPropValue);
            }
            var filterKey = GetUsingSearchValue(FilterCustomer);
            DateTime dateTime;
            // Dates are parsed and written back in short date form; text that does not parse sends
            // null, so that end of the range is open.
            _filterNextContactDateStart = DateTime.TryParse(GetUsingSearchValue("DateStart"), out dateTime) ? dateTime.ToShortDateString() : null;
            _filterNextContactDateEnd = DateTime.TryParse(GetUsingSearchValue("DateEnd"), out dateTime) ? dateTime.ToShortDateString() : null;
            _filterChildAccount = GetUsingSearchValue(FilterChildAccountName);
            var displayState = GetUsingSearchValue("DisplayState");

            // All or an empty box both become "2". A label that matches none of the three leaves
            // the previous code unchanged.
            if (displayState == ScreenViewModel.GetLanguageValue("All") || displayState.IsNullOrEmpty())
            {
                _filterDisplayState = "2";
            }
            else if (displayState == ScreenViewModel.GetLanguageValue("Display"))
            {
                _filterDisplayState = "0";
            }
            else if (displayState == ScreenViewModel.GetLanguageValue("Hide"))
            {
                _filterDisplayState = "1";
            }
            _filterKey = filterKey;
            _filterPropMappingName = propMappingName;
            _filterPropValue = filterPropValue;
            // A new search always starts at page one with a reset page count.
            LoadData(1, true);
        }



        /// <summary>
        /// 打开客户的新建窗口
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.AddCustomer)]
        public override void New()
        {
            // A new detail view model from ClassFactory for each call, put into New mode with no
            // customer.
            var detailViewModel = ClassFactory.GetInstance<ICustomerDetailViewModel>();
            detailViewModel.DetailViewModelMode = DetailViewModelMode.New;
            // The callback closes the child view, which also clears the close check set below.
            detailViewModel.Init(null, x => CloseChildView());
            ContainerViewModel.ActivateItem2(detailViewModel);
            // Until CloseChildView clears it, ChildViewPreviewClose asks the detail view whether
            // it may close.
            _checkCloseStrategy = () => detailViewModel.CanLeaveWithClose();
            ContainerViewModel.OpenSelectionContentControl();
        }

        /// <summary>
        /// 打开客户的查看窗口
        /// </summary>
        public override void Read()
        {
            // With no row selected, Read(null) below returns without opening anything.
            var info = GetCurrentInfo();
            Read(info);
        }

        public override void Read(CustomerInfo info)
        {
            if (info == null)
            {
                return;
            }
            var readViewModel = ClassFactory.GetInstance<IReadCustomerDetailViewModel>();
            readViewModel.DetailViewModelMode = DetailViewModelMode.ReadOnly;
            // Read-only view with no callback, and no close check is set, so the window closes
            // freely.
            readViewModel.Init(info, null);

            ContainerViewModel.ActivateItem2(readViewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }

        /// <summary>
        /// 打开客户的修改窗口
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.ModifyCustomer)]
        public override void Modify()
        {
            var info = GetCurrentInfo();
            // HasItemSelected shows its message in the container's popup panel when the check
            // fails.
            if (!ViewHelper.HasItemSelected(info, ContainerViewModel.MessagePopUpPanel))
            {
                return;
            }

            // Same flow as New, but in Modify mode and with the selected customer.
            var viewModel = ClassFactory.GetInstance<ICustomerDetailViewModel>();
            viewModel.DetailViewModelMode = DetailViewModelMode.Modify;
            viewModel.Init(info, x => CloseChildView());

            ContainerViewModel.ActivateItem2(viewModel);
            _checkCloseStrategy = () => viewModel.CanLeaveWithClose();
            ContainerViewModel.OpenSelectionContentControl();
        }



        /// <summary>
        /// 删除客户
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.DeleteCustomer)]
        public override void Delete()
        {
            // Acts on all checked rows at once; the delete request gets their customer numbers.
            var infos = GetCurrentInfos();
            if (!ViewHelper.HasItemsSelected(infos, ContainerViewModel.MessagePopUpPanel))
            {
                return;
            }

            var dialogResult = MessageDialogView.ShowWarning(SelfView, "Message_ConfirmDelete?", MessageDialogButton.OKCancel);
            // The request goes ahead unless the dialog returns No.
            if (dialogResult == MessageDialogResult.No)
            {
                return;
            }

            this.QuabevoRequest(() =>
            {
                var deleteCusomerNos = infos.Select(x => x.CustomerNo).ToList();
                return QuabevoCustomerRequestInfo.Delete(deleteCusomerNos);
            }, x =>
            {
                x.SaftyInvoke<QuabevoDeleteResponse>(quabevoResponse =>
                {
                    // Every selected row deleted: only a short popup. None deleted: with return
                    // code "1" the server's message is shown, else a fixed warning. Some deleted:
                    // a dialog.
                    if (quabevoResponse.SuccessCount == infos.Count)
                    {
                        ContainerViewModel.MessagePopUpPanel.Show("Message_DeleteSuccessfully");
                    }
                    else if (quabevoResponse.SuccessCount == 0)
                    {
                        if (quabevoResponse.ReturnCode == "1")
                        {
                            MessageDialogView.ShowWarning(SelfView, quabevoResponse.ErrMsg);
                        }
                        else
                        {
                            MessageDialogView.ShowWarning(SelfView, "CannotDeleteCusomter");
                        }
                    }
                    else
                    {
                        MessageDialogView.ShowSuccess(SelfView, "DeleteCustomerSuccessfully");
                    }
                    // Reloads from page one after any typed response, so deleted rows and the page
                    // count update.
                    LoadData(1, true);
                });
            });
        }

        /// <summary>
        /// 分配子账号
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.AssignChildAccountCustomer)]
        public void AssignChildAccount()
        {
            var info = GetCurrentInfo();
            if (!ViewHelper.HasItemSelected(info, ContainerViewModel.MessagePopUpPanel))
            {
                return;
            }

            var vm = ClassFactory.GetInstance<IChildAccountMultiSelectionListManagerViewModel>();
            // The callback closes the child, reloads this list and the normal supplier list, and
            // shows the message only when a result object is returned.
            vm.Init(AssignChildAccountType.Customer, info, (obj, msg) =>
            {
                this.CloseChildView();
                this.RetryLoadData();
                ClassFactory.GetInstance<INormalSupplierListManagerViewModel>().RetryLoadData();
                if (obj != null)
                {
                    this.MessagePopUpPanel.Show(msg);
                }
            });
            // The selection list is shown in this screen's own child view, not in the container.
            ActivateItem(vm);
            this.OpenChildView();
        }

        /// <summary>
        /// 打开客户的联系记录管理窗口
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.ManageContactRecord)]
        public void OpenContactRecord()
        {
            var info = GetCurrentInfo();
            if (!ViewHelper.HasItemSelected(info, ContainerViewModel.MessagePopUpPanel))
            {
                return;
            }

            // Manages the contact records of the selected customer in the child view, opened at
            // full size.
            var contactVm = ClassFactory.GetInstance<IContactRecordListManagerViewModel>();
            contactVm.Init(info);
            ActivateItem(contactVm);
            _childView.WindowState = ChildViewState.Max;
        }

        public override void ChildViewLoaded(ChildWindow childWindow)
        {
            base.ChildViewLoaded(childWindow);
            // Hooks the close check for each loaded child window; ChildViewPreviewClose decides
            // whether it may close.
            _childView.PreviewClose += ChildViewPreviewClose;
        }

        /// <summary>
        /// Returns true to allow closing when no check is set; otherwise the detail view's
        /// CanLeaveWithClose decides.
        /// </summary>
        private bool ChildViewPreviewClose()
        {
            if (_checkCloseStrategy == null)
            {
                return true;
            }
            return _checkCloseStrategy();
        }

        public override void CloseChildView()
        {
            // Cleared first so the next child, such as a read view, is not asked by the old detail
            // view.
            _checkCloseStrategy = null;
            base.CloseChildView();
        }


        /// <summary>
        /// 当显示序号改变时保存列配置
        /// </summary>
        /// <param name="dg">数据表</param>
        public void OnColumnDisplayIndexChanged(DataGrid dg)
        {
            if (dg == null)
            {
                return;
            }
            // Saves the grid's column order after the user drags a column; a null grid is ignored.
            DataGridColumnHelper.SaveIndexConfig(dg);
        }

        [AuthorityAttribute(Module = ModuleAuthority.AddCustomer)]
        public override void Import()
        {
            // The import runs in the callback given to IsCheckBillFinished.
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                var importExcelDialogView = new ImportExcelFilterDialogView(SystemModule.Customer);
                ViewManager.ApplyBlurEffect();
                var isShowDialog = importExcelDialogView.ShowDialog();
                ViewManager.ResetWindowEffect();
                // Only an explicit false (cancel) stops here; a null result goes on with the
                // import.
                if (isShowDialog.HasValue && !isShowDialog.Value)
                {
                    return;
                }
                var importFilePath = importExcelDialogView.ImportFilePath;
                byte[] bytesImport;
                try
                {
                    // The file is read in full before the request; an IOException, such as a file
                    // open elsewhere, is logged on a background task and shown as a warning.
                    bytesImport = FileHelper.GetBytes(importFilePath);
                }
                catch (IOException ioe)
                {
                    WpfTask.FactoryStartNew(() => LogHelper.WriteExceptionToLog(ioe, null, "导入导出异常", false));
                    MessageDialogView.ShowWarning(SelfView, "Message_FileReferenced!");
                    return;
                }
                this.QuabevoRequest(() => QuabevoCustomerRequestInfo.Import(Path.GetFileName(importFilePath), bytesImport), y =>
                {
                    y.SaftyInvoke<QuabevoImportResponse>(quabevoResponse =>
                    {
                        // Some rows failed: the user is offered the error file. It is fetched by
                        // the server's RealFileName and saved under ShowFileName.
                        if (quabevoResponse.FailNum != 0)
                        {
                            var dialogResult = MessageDialogView.ShowDialog(SelfView, string.Format(ScreenViewModel.GetLanguageValue("ImportPartSupplierSuccessfullyMsg"), quabevoResponse.SuccessNum, quabevoResponse.FailNum), MessageDialogButton.OKCancel, MessageDialogImage.Information, ScreenViewModel.GetLanguageValue("Download"), null, ScreenViewModel.GetLanguageValue("PromptingMessage"), CloseWindowCommand.Cancel);
                            if (dialogResult == MessageDialogResult.OK)
                            {
                                this.QuabevoRequest(() => QuabevoCustomerRequestInfo.DownloadError(quabevoResponse.RealFileName), quabevoResponse1 =>
                                {
                                    quabevoResponse1.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse2 =>
                                    {
                                        var saveFileDialog = new SaveFileDialog
                                            {
                                                Filter = "Excel 2003(*.xls)|*.xls",
                                                FileName = quabevoResponse.ShowFileName
                                            };
                                        var dialogResult2 = saveFileDialog.ShowDialog();
                                        // Cancel or closing the save dialog stops here, so nothing
                                        // is written.
                                        if (!dialogResult2.HasValue || !dialogResult2.Value)
                                        {
                                            return;
                                        }
                                        try
                                        {
                                            var bytesExport = quabevoResponse2.Data;
                                            // FileMode.Create overwrites an existing file of the
                                            // chosen name.
                                            using (FileStream file = new FileStream(saveFileDialog.FileName, FileMode.Create))
                                            {
                                                file.Write(bytesExport, 0, bytesExport.Length);
                                            }
                                            ExcelHelper.OpenExcel(saveFileDialog.FileName);
                                        }
                                        catch (IOException)
                                        {
                                            MessageDialogView.ShowWarning(SelfView, "DownloadImportErrorMsg");
                                        }
                                    });
                                });
                            }
                        }
                        else
                        {
                            ContainerViewModel.MessagePopUpPanel.Show(string.Format(ScreenViewModel.GetLanguageValue("ImportCustomerSuccessfullyMsg"), quabevoResponse.SuccessNum));
                        }

                        // The list is reloaded when at least one row was imported, for example 3
                        // of 10 failed; with 10 of 10 failed the list stays as it is.
                        if (quabevoResponse.FailNum != quabevoResponse.TotalNum)
                        {
                            // Search options are cleared first so the new customers are not hidden
                            // by the current filter.
                            ClearSearchOptions();
                            ReLoadData();
                        }
                    });
                });
            });
        }

        public override void Export()
        {
            var infos = GetCurrentInfos();
            // With nothing selected the user is asked whether to go on; OK sends the same empty or
            // null selection to Export.
            if (infos == null || !infos.Any())
            {
                var messageBoxResult = MessageDialogEx.ShowWarning(SelfView, "NoSelectedTip", MessageBoxButton.OKCancel, "确定", "取消", "DefaultMessageDialogExStyle");
                if (messageBoxResult != MessageBoxResult.OK)
                {
                    return;
                }
            }
            this.QuabevoRequest(() =>
            {
                var quabevoResponse = QuabevoCustomerRequestInfo.Export(infos);
                return quabevoResponse;
            }, x1 =>
            {
                x1.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse1 =>
                    {
                        var saveFileDialog = new SaveFileDialog
                        {
                            Filter = "Excel 2003(*.xls)|*.xls",
                            FileName = quabevoResponse1.FileName
                        };
                        var dialogResult = saveFileDialog.ShowDialog();
                        if (!dialogResult.HasValue || !dialogResult.Value)
                        {
                            return;
                        }
                        // The success popup is shown once a file name is chosen, before the bytes
                        // are written.
                        MessagePopUpPanel.Show("FileExportSuccessfullyMsg");
                        try
                        {
                            var bytesExport = quabevoResponse1.Data;
                            using (FileStream file = new FileStream(saveFileDialog.FileName, FileMode.Create))
                            {
                                file.Write(bytesExport, 0, bytesExport.Length);
                            }
                            // Opens the saved file in Excel; a write error is shown as a warning
                            // instead.
                            ExcelHelper.OpenExcel(saveFileDialog.FileName);
                        }
                        catch (IOException)
                        {
                            MessageDialogView.ShowWarning(SelfView, "DownloadImportErrorMsg");
                        }
                    });
            });
        }

        public void PreviewVisibleHiddenInfo(RoutedEventArgs e)
        {
            // IsNoMsg false lets the authority check show its own message when the right is
            // missing.
            var authorityAttribute = new AuthorityAttribute
            {
                Module = ModuleAuthority.VisibleCustomer_SupplierManage,
                IsNoMsg = false
            };
            if (!authorityAttribute.Execute())
            {
                IsNoAuthority = true;
                // Marks the event handled so the show/hide toggle does not go on to
                // VisibleHiddenInfo.
                e.Handled = true;
            }
        }

        public void VisibleHiddenInfo(CustomerInfo info)
        {
            // The request is chosen from the customer's IsHidden flag as it stands now: false
            // calls VisibleInfo, true calls HiddenInfo.
            this.QuabevoRequest(() => !info.IsHidden ? QuabevoCustomerRequestInfo.VisibleInfo(info.CustomerNo) : QuabevoCustomerRequestInfo.HiddenInfo(info.CustomerNo), x =>
            {
                // Only a Success return code reloads the current page; any other code leaves the
                // list and shows a failure message.
                if (x.ReturnCode == ResponseReturnCode.Success)
                {
                    ContainerViewModel.MessagePopUpPanel.Show(info.IsHidden ? "HaveHiddenSuccessfullyMsg" : "HaveVisibleSuccessfullyMsg");
                    RetryLoadData();
                }
                else
                {
                    ContainerViewModel.MessagePopUpPanel.Show("OperateFailMsg");
                }
            });
        }

        /// <summary>
        /// 打开双向绑定客户的共享产品
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.ProductShare)]
        public void OpenSharedProd(CustomerInfo customerInfo)
        {
            // Shared products exist only for customers bound both ways; any other binding state
            // gets a warning.
            if (customerInfo.BindTwoWay != global::Quabevo.Data.Entity.BindTwoWay.TwoWay)
            {
                MessageDialogView.ShowWarning(SelfView, "客户没有双向绑定采购平台账号。");
                return;
            }
            var SharedProdListManagerViewModel = ClassFactory.GetInstance<ISharedProdListManagerViewModel>();
            SharedProdListManagerViewModel.DisplayName = ScreenViewModel.GetLanguageValue("SharedProduct");
            // Loads the products already shared with this customer into the list before it is
            // shown.
            SharedProdListManagerViewModel.GetHasSelectedProds(customerInfo);
            ActivateItem(SharedProdListManagerViewModel);
            // Each close reloads the customer list from ClassFactory and always allows the window
            // to close.
            _childView.PreviewClose += () =>
            {
                var customerListManagerViewModel = ClassFactory.GetInstance<ICustomerListManagerViewModel>();
                customerListManagerViewModel.RetryLoadData();
                return true;
            };
            _childView.WindowState = ChildViewState.Max;
        }
    }
}
