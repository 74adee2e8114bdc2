/*
 * Drives the sale-order list screen. It turns the search panel and the left-hand filter tree into
 * server queries, pages through the results, and opens detail, batch, inquiry, report and import
 * flows for the selected orders. User input collects in SearchList. Filter snapshots it, converts
 * the localized status texts into numeric filter fields and calls LoadData, which sends every
 * filter field with the requested page and keeps the reply in _quabevoListResponse for the
 * custom-property and paging logic. Navigate presets search values for a tree entry and then runs
 * Filter, so a tree click and a manual search end in the same query. Child screens report back
 * through callbacks that close the child view and, in some cases, reload the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.IO;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.View.Home.Specific;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;
using Quabevo.View.Interface.InquiryAndQuotation;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Interface.SaleOrderBill;
using Quabevo.View.Interface.WarehouseBill;
using Quabevo.View.Interface.SupplierResource;
using Quabevo.View.SaleOrderBill.Specific;
using Quabevo.View.ListImportExport;
using Application = System.Windows.Application;

namespace Quabevo.View.SaleOrderBill.ViewModels
{
    /// <summary>
    /// Adds sale-order filters, paging and commands to the generic bill list manager. The filter
    /// fields, _currentPage, _pageCount and _quabevoListResponse are shared between Filter,
    /// LoadData, the paging handlers and InitCustomPropNames, so a change to one of them must keep
    /// the others in step.
    /// </summary>
    internal class SaleOrderBillListManagerViewModel
        : BillListManagerViewModel<SaleOrderBillInfo, ISaleOrderBillDetailViewModel>,
        ISaleOrderBillListManagerViewModel
    {
        //收款列表命令
        public void ShowPaymentList(SaleOrderBillInfo currentInfo)
        {
            // CheckIsSearchDeleted runs before the null check. With a null argument it falls back
            // to the current selection, and it returns true only for an order flagged as deleted,
            // after showing its own message.
            if (CheckIsSearchDeleted(currentInfo))
            {
                return;
            }

            if (currentInfo == null)
            {
                return;
            }

            // The payment list is resolved from the container and scoped to the chosen order by
            // Init. It is then activated and shown in the child window by setting the child view
            // state to Show.
            var paymentListViewModel = ClassFactory.GetInstance<ISalePaymentBillListManagerViewModel>();
            paymentListViewModel.Init(currentInfo);

            ActivateItem(paymentListViewModel);
            _childView.WindowState = ChildViewState.Show;
        }

        //发票列表命令
        public void ShowInvoiceList(SaleOrderBillInfo currentInfo)
        {
            if (CheckIsSearchDeleted(currentInfo))
            {
                return;
            }

            if (currentInfo == null)
            {
                return;
            }

            // Same flow as ShowPaymentList, but with the invoice list view model scoped to the
            // chosen order.
            var invoiceListViewModel = ClassFactory.GetInstance<ISaleInvoiceBillListManagerViewModel>();
            invoiceListViewModel.Init(currentInfo);

            ActivateItem(invoiceListViewModel);
            _childView.WindowState = ChildViewState.Show;
        }

        //创建新的收款单命令
        public void NewPayment()
        {
            // A new payment bill is pre-filled from the selected order and opened in New mode in
            // the container's secondary slot. Nothing happens when no order is selected.
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }

            var newInfo = new SalePaymentBillInfo(currentInfo);
            var newViewModel = ClassFactory.GetInstance<ISalePaymentBillDetailViewModel>();
            newViewModel.DetailViewModelMode = DetailViewModelMode.New;
            newViewModel.Init(newInfo, obj =>
            {
                var savedInfo = obj as SalePaymentBillInfo;
                // The callback refreshes this list only when the saved object is a payment bill. A
                // null or differently typed result leaves the list untouched.
                if (savedInfo == null)
                {
                    return;
                }

                NotifyPaymentListChanged();
            });

            ContainerViewModel.ActivateItem2(newViewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }

        //创建新的发票命令
        public void NewInvoice()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }

            // Same pattern as NewPayment: the invoice is pre-filled from the selected order, and
            // the list refreshes only when the callback receives a SaleInvoiceBillInfo.
            var newInfo = new SaleInvoiceBillInfo(currentInfo);
            var newViewModel = ClassFactory.GetInstance<ISaleInvoiceBillDetailViewModel>();
            newViewModel.DetailViewModelMode = DetailViewModelMode.New;
            newViewModel.Init(newInfo, obj =>
            {
                var savedInfo = obj as SaleInvoiceBillInfo;
                if (savedInfo == null)
                {
                    return;
                }

                NotifyInvoiceListChanged();
            });

            ContainerViewModel.ActivateItem2(newViewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }

        public void NotifyPaymentListChanged()
        {
            // Both notifications reload the current page rather than page one, so the user stays
            // on the page they were viewing after a payment or invoice is saved.
            RetryLoadData();
        }

        public void NotifyInvoiceListChanged()
        {
            RetryLoadData();
        }

        public void ChildWindowKeyDown(KeyEventArgs e)
        {
            // Marking Return as handled stops the routed key event at the child window, so Enter
            // does not travel further up the element tree.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }

        //收款命令
        public void BatchPay()
        {
            // BatchPay needs at least one selected, non-deleted order. HasItemsSelected shows its
            // own message through MessagePopUpPanel when the selection is empty.
            if (CheckIsSearchDeleted())
            {
                return;
            }

            var currentInfos = GetCurrentInfos();
            if (!ViewHelper.HasItemsSelected(currentInfos, MessagePopUpPanel))
            {
                return;
            }

            // One order with InterchangeStatus 1 or 3 blocks the whole batch; the check does not
            // filter the selection down to the allowed orders.
            if (currentInfos.Any(x => x.InterchangeStatus == 1 || x.InterchangeStatus == 3))//有客户订单
            {
                MessageDialogEx.ShowWarning(SelfView, "CanNotOperateOrderMsg");//您不可以操作由客户订单生成的销售订单数据
                return;
            }

            var viewModel = ClassFactory.GetInstance<IBatchSalePayListManagerViewModel>();
            viewModel.DisplayName = GetLanguageValue("CollectAmount");
            // The closing callback always closes the child view. A non-null result is shown as
            // popup text, and a null result closes silently. The order list is not reloaded here.
            viewModel.Show(currentInfos, x =>
            {
                CloseChildView();
                if (x != null)
                {
                    MessagePopUpPanel.Show(x.ToString());
                }
            });
            ActivateItem(viewModel);
            OpenChildView(viewModel);
        }

        //开票命令
        public void BatchInvoice()
        {
            // BatchInvoice runs the same guards as BatchPay, in the same order: deleted check,
            // non-empty selection, then the InterchangeStatus 1 or 3 block.
            if (CheckIsSearchDeleted())
            {
                return;
            }

            var currentInfos = GetCurrentInfos();
            if (!ViewHelper.HasItemsSelected(currentInfos, MessagePopUpPanel))
            {
                return;
            }

            if (currentInfos.Any(x => x.InterchangeStatus == 1 || x.InterchangeStatus == 3))//有客户订单
            {
                MessageDialogEx.ShowWarning(SelfView, "CanNotOperateOrderMsg");//您不可以操作由客户订单生成的销售订单数据
                return;
            }

            var viewModel = ClassFactory.GetInstance<IBatchSaleInvoiceListManagerViewModel>();
            viewModel.DisplayName = GetLanguageValue("MakeInvoice");

            // As with BatchPay, the callback closes the child view and only shows the result text
            // when the result is non-null.
            viewModel.Show(currentInfos, x =>
            {
                CloseChildView();
                if (x != null)
                {
                    MessagePopUpPanel.Show(x.ToString());
                }
            });
            ActivateItem(viewModel);
            OpenChildView(viewModel);
        }

        /// <summary>
        /// Set by LoadData from the total record count. NextPageHandle and LastPageHandle use it as
        /// the upper bound for paging.
        /// </summary>
        public int PageCount
        {
            get { return _pageCount; }
            set
            {
                _pageCount = value;
                NotifyOfPropertyChange(() => PageCount);
            }
        }

        /// <summary>
        /// The setter writes _currentPage, which the paging handlers pass to LoadData right after
        /// changing this property. Setting the property first is what moves the query to the new
        /// page.
        /// </summary>
        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                NotifyOfPropertyChange(() => CurrentPage);
            }
        }

        protected override CustomPropType CustomPropModuleType
        {
            get { return CustomPropType.SaleCustomPropInfo; }
        }

        /// <summary>
        /// Resolved from the container on every access instead of being cached in a field.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerSaleOrderBillManagerViewModel>(); }
        }

        public ICollectionView SearchProjectTipCollectionView { get; set; }

        protected virtual void InitProjects()
        {
            // Fetches the project list without the loading indicator and without surfacing
            // exceptions. It replaces the project tip view with the project names and raises a
            // change notification so the project search box rebinds. LoadData calls this after
            // every successful page load.
            this.QuabevoRequestIgnoreLoadingAndException(QuabevoProjectRequestInfo.GetList, x => x.SaftyInvoke<QuabevoProjectListResponse>(quabevoResponse =>
            {
                var projectNameDto = quabevoResponse.Infos.Select(info => new QuabevoSearchTipResponse { Tip = info.ProjectName }).ToList();
                SearchProjectTipCollectionView = CollectionViewSource.GetDefaultView(projectNameDto);
                NotifyOfPropertyChange(() => SearchProjectTipCollectionView);
            }));
        }

        protected string GetFilterProjects()
        {
            // Returns an empty string when SearchList is null, has no ProjectName entry, or holds
            // the literal entry for all projects. LoadData therefore passes an empty project
            // filter in those cases and the selected name otherwise.
            if (SearchList == null || !SearchList.ContainsKey("ProjectName") || SearchList["ProjectName"] == "全部")
            {
                return string.Empty;
            }

            return SearchList["ProjectName"];
        }

        /// <summary>
        /// A zero _pageCount means no page count has been computed yet; LoadData recomputes the
        /// count whenever it finds zero here.
        /// </summary>
        private int _pageCount;
        private int _currentPage;
        /// <summary>
        /// Holds the last list response. InitCustomPropNames reads the custom properties from it
        /// and does nothing while it is still null.
        /// </summary>
        private QuabevoSaleOrderListResponse _quabevoListResponse;

        public SaleOrderBillListManagerViewModel()
        {
            // The status option dictionaries are filled in the constructor, so the search combo
            // boxes have their options before the screen is initialized.
            InitSearchOption();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The module permission is checked without a message (IsNoMsg). Without permission,
            // only IsNoAuthority is set, and neither search options nor data are loaded.
            var authority = new AuthorityAttribute { Module = ModuleAuthority.Finance_SaleOrder, IsNoMsg = true };
            if (!authority.Execute())
            {
                IsNoAuthority = true;
                return;
            }
            // Rebuilds the option dictionaries and resets the four status search values to an
            // empty string on every initialization.
            InitSearchOption();
            // Infos that are already filled mean the list was loaded before. Returning here keeps
            // that data, and the current page, instead of reloading page one.
            if (Infos != null)
            {
                return;
            }

            InitData();
        }

        public void SearchTextPopulating(AutoCompleteBoxEx sender)
        {
            // The typed text is throttled, then the old tips are cleared before a new request is
            // made. When the response arrives, the tip strings are wrapped for the auto-complete
            // list, and PopulateComplete lets the box show them.
            SearchTextThrottle();
            SearchTipCollectionView = null;
            if (sender == null)
            {
                return;
            }

            // The text is captured before the request starts, so the server is asked about the
            // text as it was at this moment even if typing continues.
            var key = sender.Text;

            this.QuabevoRequestIgnoreLoadingAndException(
                () => QuabevoSaleOrderRequestInfo.GetSearchTip(key),
                x => x.SaftyInvoke<QuabevoListSearchTipResponse>(quabevoResponse =>
                {
                    var searchList = quabevoResponse.Infos.Select(info => new QuabevoSearchTipResponse { Tip = info }).ToList();
                    SearchTipCollectionView = CollectionViewSource.GetDefaultView(searchList);

                    NotifyOfPropertyChange(() => SearchTipCollectionView);

                    sender.PopulateComplete();
                }),
                throttleCancelToken);
        }

        public void SearchProdTextPopulating(AutoCompleteBoxEx sender)
        {
            // Same flow as SearchTextPopulating, but the tips come from the product search and are
            // published through SearchProdTipCollectionView.
            SearchTextThrottle();
            SearchTipCollectionView = null;
            if (sender == null)
            {
                return;
            }

            var key = sender.Text;

            this.QuabevoRequestIgnoreLoadingAndException(
                () => QuabevoSaleOrderRequestInfo.GetSearchProdTip(key),
                x => x.SaftyInvoke<QuabevoListSearchTipResponse>(quabevoResponse =>
                {
                    var searchList = quabevoResponse.Infos.Select(info => new QuabevoSearchTipResponse { Tip = info }).ToList();
                    SearchProdTipCollectionView = CollectionViewSource.GetDefaultView(searchList);

                    NotifyOfPropertyChange(() => SearchProdTipCollectionView);

                    sender.PopulateComplete();
                }),
                throttleCancelToken);
        }

        public void InitData()
        {
            // A first load always starts at page one and forces the page count to be recomputed.
            LoadData(1, true);
        }

        public void LoadData(int page, bool isResetPage = false)
        {
            // Calls made before the screen is initialized are ignored, so Filter or paging
            // triggered early sends no request.
            if (!IsInitialized)
            {
                return;
            }

            // CurrentPage is set before the request is made, so the pager already shows the target
            // page while the request runs.
            CurrentPage = page;
            this.QuabevoRequest(() =>
            {
                // Every filter field is sent with each page request, and CountOfPrePage is the
                // page size. The response is kept in the field as well as returned, because
                // InitCustomPropNames reads it later.
                _quabevoListResponse = QuabevoSaleOrderRequestInfo.GetList(page, QuabevoResponseInfoBase.CountOfPrePage,
                _filterKey, _filterProdKey, GetFilterProjects(), _filterDeliveryState, _filterPayState, _filterInvoiceState, _filterReceiveStatus,
                _filterSaleStart, _filterSaleEnd, _filterDeliveryStart, _filterDeliveryEnd,
                _filterPropMappingName, _filterPropValue, IsSearchDeleted);
                return _quabevoListResponse;
            }, x =>
            {
                // The grid gets a fresh collection built from the page's infos, replacing the
                // previous page's items.
                InitInfoCollectionView(new ObservableCollection<SaleOrderBillInfo>(_quabevoListResponse.Infos));
                //页面初始化加载时初始化分页信息
                if (isResetPage || _pageCount == 0)
                {
                    // The page count rounds up. For example, with 45 records and 20 per page, 45 /
                    // 20 = 2, plus 1 for the remainder of 5, gives 3 pages. Plain page moves keep
                    // the old count unless it is still zero.
                    PageCount = _quabevoListResponse.Count / QuabevoResponseInfoBase.CountOfPrePage + (_quabevoListResponse.Count % QuabevoResponseInfoBase.CountOfPrePage > 0 ? 1 : 0);
                }
                // Custom property names are rebuilt first and the project tips refreshed next.
                // LoadDataCompleted runs last, after this screen's own state is up to date.
                InitCustomPropNames();
                InitProjects();
                LoadDataCompleted();
            });
        }

        public override void InitCustomPropNames()
        {
            // Nothing can be rebuilt before the first list response arrives.
            if (_quabevoListResponse == null)
            {
                return;
            }
            // The current custom-property name and value are captured before CustomPropInfos is
            // replaced and the names are rebuilt.
            var selectedCustomProp = GetSearchValue(FilterCustomPropName);
            var selectedPropValue = GetSearchValue(FilterCustomPropValue);
            CustomPropInfos = new ObservableCollection<CustomPropInfo>(_quabevoListResponse.CustomProps);
            InitCustomPropNamesInner();
            if (selectedCustomProp.IsNullOrEmpty())
            {
                return;
            }

            // The captured selection is written back only if its name still exists among the
            // rebuilt CustomPropNames. SetSelectedPropIndex then realigns the selected index with
            // that name.
            if (CustomPropNames.ContainsKey(GetSearchValue(FilterCustomPropName)))
            {
                SetSearchValue(FilterCustomPropName, selectedCustomProp);
                SetSearchValue(FilterCustomPropValue, selectedPropValue);
                SetSelectedPropIndex();
            }
        }

        public override void SelectCustomProp()
        {
            // Names that are not among the known custom properties are ignored.
            if (!CustomPropNames.ContainsKey(GetSearchValue(FilterCustomPropName)))
            {
                return;
            }

            // The index is the selected key's position in the dictionary's enumeration order. For
            // example, with keys A, B, C and C selected, TakeWhile yields A and B, so the index is
            // 2.
            var index = CustomPropNames.TakeWhile(prop => prop.Key != GetSearchValue(FilterCustomPropName)).Count();
            SelectedPropIndex = index;
            NotifyOfPropertyChange(() => SearchList);
            // The value is cleared because it belonged to the previously selected property.
            SetSearchValue(FilterCustomPropValue, null);
        }

        public override void RetryLoadData()
        {
            // Reloads the page the user is on, keeping the page count unless it is still zero.
            LoadData(_currentPage);
        }

        public override void ReLoadData()
        {
            // Goes back to page one and recomputes the page count, as after a change that can
            // alter the total.
            LoadData(1, true);
        }

        public void FirstPageHandle()
        {
            // No request is made when the list is already on the first page.
            if (CurrentPage == 1)
            {
                return;
            }

            CurrentPage = 1;
            LoadData(_currentPage);
        }

        public void PreviousPageHandle()
        {
            // Going back stops at page one. Decrementing CurrentPage updates _currentPage, which
            // is then loaded.
            if (_currentPage <= 1)
            {
                return;
            }

            CurrentPage -= 1;
            LoadData(_currentPage);
        }

        public void NextPageHandle()
        {
            // Going forward stops at _pageCount. When a query returned no records, the count is
            // zero and this always returns.
            if (_currentPage >= _pageCount)
            {
                return;
            }

            CurrentPage += 1;
            LoadData(_currentPage);
        }

        public void LastPageHandle()
        {
            // Jumps to PageCount unless the list is already there. The page number then flows
            // through _currentPage into LoadData.
            if (CurrentPage == PageCount)
            {
                return;
            }

            CurrentPage = PageCount;
            LoadData(_currentPage);
        }

        #region 命令

        /// <summary>
        /// Quick delivery needs out-warehouse permission and stops if the out-warehouse limit check
        /// reports the limit is exceeded. The rest runs in the callback given to
        /// ViewHelper.IsCheckBillFinished and acts on the single current order.
        /// </summary>
        [Authority(Module = ModuleAuthority.Product_WarehouseOutBill)]
        public void QuickDelivery()
        {
            if (IsOverLimit(QuabevoCheckLimitRequestInfo.ParamModule.OutWarehouse))
            {
                return;
            }
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                var info = GetCurrentInfo();
                if (info == null)
                {
                    return;
                }

                // An order whose products are all delivered is rejected with a warning before the
                // confirmation is shown.
                if (info.IsAllProdDeliveried)////出库状态已变为已完成时
                {
                    MessageDialogEx.ShowWarning(SelfView, "SaleOrderOverOutWarehouseMsg");
                    return;
                }

                // The process continues only on OK. The out-warehouse detail view model builds and
                // saves an out-warehouse bill from this order, and the list is not reloaded here.
                if (MessageDialogEx.ShowWarning(SelfView, "DoOrNotAllOutWarehouseMsg", System.Windows.MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK)//是否确定对该销售订单进行快捷出库操作？
                {
                    var outWarehouseDetailViewModel = ClassFactory.GetInstance<IOutWarehouseBillDetailViewModel>();
                    outWarehouseDetailViewModel.SaveFromAnotherBill(info);
                    MessagePopUpPanel.Show("CompletedOutWarehouseMsg");//完成销售订单出库操作
                }
            });
        }

        //批量拣货
        [Authority(Module = ModuleAuthority.Product_WarehouseOutBill)]
        public void BatchOutWarehouse()
        {
            // Batch out-warehouse runs the deleted check, then the limit check, and then the
            // selection check. Orders with InterchangeStatus 1 or 3 block the whole batch.
            if (CheckIsSearchDeleted())
            {
                return;
            }
            if (IsOverLimit(QuabevoCheckLimitRequestInfo.ParamModule.OutWarehouse))
            {
                return;
            }
            var currentInfos = GetCurrentInfos();
            if (!ViewHelper.HasItemsSelected(currentInfos, MessagePopUpPanel))
            {
                return;
            }

            if (currentInfos.Any(x => x.InterchangeStatus == 1 || x.InterchangeStatus == 3))
            {
                MessageDialogEx.ShowWarning(SelfView, "CanNotOperateOrderMsg");//您不可以操作由客户订单生成的销售订单数据
                return;
            }
            var viewModel = ClassFactory.GetInstance<IBatchOutWarehouseListManagerViewModel>();
            viewModel.DisplayName = GetLanguageValue("OutWarehouse");
            viewModel.Initial(currentInfos);
            // When the batch window closes with a non-null result, this page and the out-warehouse
            // list are both reloaded, because both lists show data changed by the batch. A null
            // result only closes the child view.
            viewModel.SetClosedAction(x =>
            {
                CloseChildView();
                if (x != null)
                {
                    MessagePopUpPanel.Show(x.ToString());
                    RetryLoadData();//当前页面重新加载
                    ClassFactory.GetInstance<IOutWarehouseBillListManagerViewModel>().RetryLoadData();//出库单页面重新加载
                }
            });
            ActivateItem(viewModel);
            OpenChildView(viewModel);
        }

        //询价
        [Authority(Module = ModuleAuthority.DocLibrary_Inquery)]
        [LoginAuthor]
        public void OpenInquire()
        {
            // Inquiry needs doc-library permission and a login, and it checks for network
            // availability before any request is sent. GetIsNetworkAvailable only reports whether
            // some network interface is up.
            if (CheckIsSearchDeleted())
            {
                return;
            }
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                MessageDialogView.ShowWarning(SelfView, "404Msg");
                return;
            }
            var currentInfos = GetCurrentInfos();
            if (!ViewHelper.HasItemsSelected(currentInfos, MessagePopUpPanel))
            {
                return;
            }
            // This check is stricter than the batch commands: InterchangeStatus 1, 2 or 3 all
            // block the inquiry.
            if (currentInfos.Any(x => x.InterchangeStatus == 1 || x.InterchangeStatus == 2 || x.InterchangeStatus == 3))
            {
                MessageDialogEx.ShowWarning(SelfView, "CanNotOperateOrderMsg");//您不可以操作由客户订单生成的销售订单数据
                return;
            }
            this.QuabevoRequest(() =>
            {
                // Only the current order's BillNo is fetched, even when several orders are
                // selected. The detail response carries the full order used to pre-fill the
                // inquiry.
                return QuabevoSaleOrderRequestInfo.GetDetail(GetCurrentInfo().BillNo);
            }, x => x.SaftyInvoke<QuabevoSaleOrderDetailResponse>(quabevoResponse =>
            {
                // The shell switches to the supplier-resource container. Then the inquiry tool
                // entry is selected by passing "InquiryTool" as the new filter value, and a new
                // inquiry detail opens with the fetched order.
                var viewModel = ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>();
                var pageView = ClassFactory.GetInstance<IWebInteractionView>();
                var mainViewModel = ClassFactory.GetInstance<IShellViewModel>();
                mainViewModel.ShowScreenInMe(viewModel);
                pageView.FilterSelectedItemChanged(new RoutedPropertyChangedEventArgs<object>(null, "InquiryTool"));
                ViewManager.ShowDetail<IInquiryDetailViewModel>(DetailViewModelMode.New, quabevoResponse.Info, null);
            }));
        }

        public void CalculateReceiverQuantity(LightBillInfo cacheInfo)
        {

        }

        /// <summary>
        /// Always zero in this list.
        /// </summary>
        public long NonDeliveryCount
        {
            get { return 0; }
        }

        /// <summary>
        /// This handler maps a left-tree selection to a filter key and navigates, unless an open
        /// detail screen refuses to close.
        /// </summary>
        [Authority(Module = ModuleAuthority.Finance_SaleOrder)]
        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            string key = string.Empty;

            // A null event or a null selection leaves the key null. Navigate's switch then takes
            // the default branch and clears every state filter.
            if (e == null || e.NewValue == null)
            {
                key = null;
            }
            else if (e.NewValue is TreeViewItem)
            {
                // A tree item supplies its SelectMark as the navigation key.
                key = (e.NewValue as TreeViewItemEx).SelectMark;
            }

            // Cached containers are cleared before any other navigation decision is made.
            ViewManager.ClearCacheContainer();

            var childItem = ContainerViewModel.GetActiveItem();

            // Choosing New while a new bill is already being edited does nothing, so the draft in
            // progress is not replaced.
            if (key == "New" && (childItem is IDetailViewModel && ((childItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.New)))
            {
                //不跳转
                return;
            }
            // The same entry was chosen again. When the list itself is active, nothing happens.
            // When a detail in Modify or Read mode is open, the list is shown again only if the
            // detail agrees to close. A detail in New mode falls through to the checks below.
            if (key == LeftFilterKey)
            {
                if (!(childItem is IDetailViewModel))
                {
                    return;
                }
                if ((childItem as IDetailViewModel).DetailViewModelMode != DetailViewModelMode.New)
                {
                    if (childItem.SaftyGetProperty<bool, IDetailViewModel>(containerViewModel =>
                                containerViewModel.CanLeaveWithClose())
                               )
                    {
                        Navigate(key);
                    }
                    return;
                }
            }
            // A different entry while a detail is open: if the detail refuses to close, the tree
            // event is marked handled and navigation stops.
            if (key.IsNotNullOrEmpty() && (childItem != null && childItem is IDetailViewModel))
            {
                if (childItem.SaftyGetProperty<bool, IDetailViewModel>(containerViewModel =>
                    containerViewModel.CanLeaveWithClose())
                    ==
                    false)
                {
                    e.Handled = true;
                    return;
                }
            }

            // Without a SelectMark, the selected value's text becomes the key.
            if (key.IsNullOrEmpty() && e != null && e.NewValue != null)
            {
                key = e.NewValue.ToString();
            }
            Navigate(key);

            // The chosen key is recorded on the container as the selected mark, and activation
            // runs again for the refreshed list.
            ContainerViewModel.SelectMarkName = key;
            OnActivate();
        }

        public void Navigate(string key)
        {
            // NonDeliveryStyle is reset on every navigation, so only the NonDelivery entry leaves
            // it highlighted.
            NonDeliveryStyle = CommonStyle;
            switch (key)
            {
                case "New":
                    // New opens a blank detail and returns at once, with no filtering and without
                    // closing the secondary item.
                    New();
                    return;
                case "":
                // An empty key and AllManager both clear the state filters and keywords, and reset
                // the bill status and project search values.
                case "AllManager":
                    _filterInvoiceState = _filterDeliveryState = _filterPayState = null;
                    _filterKey = SearchString = _filterProdKey = null;
                    LeftFilterKey = key;
                    SetSearchValue("BillStatus", "");
                    SetSearchValue("ProjectName", "");
                    break;
                case "NoCompletedReceiveOrder":
                    _filterInvoiceState = _filterDeliveryState = null;
                    _filterKey = SearchString = _filterProdKey = null;
                    LeftFilterKey = key;
                    _filterPayState = 0;
                    SetSearchValue("ReceiveStatus", GetLanguageValue("NoReceive"));
                    SetSearchValue("BillStatus", "");
                    SetSearchValue("InvoiceStatus", "");
                    SetSearchValue("PayStatus", "");
                    SetSearchValue("ProjectName", "");
                    break;
                // NoReceive and HaveCancel filter by receive status but set LeftFilterKey to
                // AllManager, not to their own key.
                case "NoReceive"://未开始
                    _filterInvoiceState = _filterDeliveryState = null;
                    _filterKey = SearchString = _filterProdKey = null;
                    LeftFilterKey = "AllManager";
                    _filterPayState = 0;
                    SetSearchValue("ReceiveStatus", GetLanguageValue("NoReceive"));
                    SetSearchValue("BillStatus", "");
                    SetSearchValue("InvoiceStatus", "");
                    SetSearchValue("PayStatus", "");
                    SetSearchValue("ProjectName", "");
                    break;

                case "HaveCancel"://已取消
                    _filterInvoiceState = _filterDeliveryState = null;
                    _filterKey = SearchString = _filterProdKey = null;
                    LeftFilterKey = "AllManager";
                    _filterPayState = 0;
                    SetSearchValue("ReceiveStatus", GetLanguageValue("HaveCancel"));
                    SetSearchValue("BillStatus", "");
                    SetSearchValue("InvoiceStatus", "");
                    SetSearchValue("PayStatus", "");
                    SetSearchValue("ProjectName", "");
                    break;
                // NonDelivery selects the not-completed-out-warehouse bill status and switches
                // NonDeliveryStyle to the highlighted style.
                case "NonDelivery":
                    _filterInvoiceState = _filterPayState = _filterDeliveryState = null;
                    _filterKey = SearchString = _filterProdKey = null;
                    LeftFilterKey = key;
                    _filterDeliveryState = 0;
                    SetSearchValue("BillStatus", GetLanguageValue("NoCompletedOutWarehouse"));
                    SetSearchValue("PayStatus", "");
                    SetSearchValue("InvoiceStatus", "");
                    SetSearchValue("ReceiveStatus", "");
                    NonDeliveryStyle = HighligthStyle;
                    SetSearchValue("ProjectName", "");
                    break;
                case "NonPayment":
                    _filterInvoiceState = _filterDeliveryState = null;
                    _filterKey = SearchString = _filterProdKey = null;
                    LeftFilterKey = key;
                    _filterPayState = 0;
                    SetSearchValue("PayStatus", GetLanguageValue("NoCompletedCollectAmount"));
                    SetSearchValue("BillStatus", "");
                    SetSearchValue("InvoiceStatus", "");
                    SetSearchValue("ReceiveStatus", "");
                    SetSearchValue("ProjectName", "");
                    break;
                case "NonInvoice":
                    _filterPayState = _filterDeliveryState = null;
                    _filterKey = SearchString = _filterProdKey = null;
                    LeftFilterKey = key;
                    _filterInvoiceState = 0;
                    SetSearchValue("InvoiceStatus", GetLanguageValue("NoCompletedMakeInvoice"));
                    SetSearchValue("PayStatus", "");
                    SetSearchValue("BillStatus", "");
                    SetSearchValue("ReceiveStatus", "");
                    NonInvoiceStyle = HighligthStyle;
                    SetSearchValue("ProjectName", "");
                    break;
                default:
                    _filterPayState =
                        _filterDeliveryState =
                        _filterInvoiceState = _filterPayState = null;
                    _filterKey = SearchString = _filterProdKey = null;
                    LeftFilterKey = key;
                    SetSearchValue("InvoiceStatus", "");
                    SetSearchValue("PayStatus", "");
                    SetSearchValue("BillStatus", "");
                    SetSearchValue("ReceiveStatus", "");
                    SetSearchValue("ProjectName", "");
                    break;
            }
            // After the switch, this list is shown in the container and marked as loaded so that
            // Filter is not skipped. Filter re-derives every state filter from the search values
            // set above and loads page one. For example, NonDelivery sets BillStatus to the
            // not-completed-out-warehouse text, which Filter turns into _filterDeliveryState = 0.
            ContainerViewModel.ShowScreenInMe(this);
            IsLoadDataCompleted = true;
            Filter();

            // Any item open in the container's secondary slot is closed once the list is shown.
            if (ContainerViewModel.ActiveItem2 != null)
            {
                ((Caliburn.Micro.IClose)ContainerViewModel.ActiveItem2).TryClose();
            }
        }
        /// <summary>
        /// Maps the display text to the search value for the bill status combo. The All entry maps
        /// to an empty string.
        /// </summary>
        private Dictionary<string, string> _billStatuses;//单据进度
        public Dictionary<string, string> BillStatuses
        {
            get
            {
                return _billStatuses;
            }
            set
            {
                _billStatuses = value;
                NotifyOfPropertyChange(() => BillStatuses);
            }
        }

        private Dictionary<string, string> _payStatuses;//收款进度
        public Dictionary<string, string> PayStatuses
        {
            get
            {
                return _payStatuses;
            }
            set
            {
                _payStatuses = value;
                NotifyOfPropertyChange(() => PayStatuses);
            }
        }

        private Dictionary<string, string> _invoicesStatus;//开票进度
        public Dictionary<string, string> InvoicesStatus
        {
            get
            {
                return _invoicesStatus;
            }
            set
            {
                _invoicesStatus = value;
                NotifyOfPropertyChange(() => InvoicesStatus);
            }
        }

        /// <summary>
        /// Receive-status options. Unlike the other three, this one has four entries, including
        /// cancelled.
        /// </summary>
        private IDictionary<string, string> _receiveStatus;//是否收货
        public IDictionary<string, string> ReceiveStatus
        {
            get { return _receiveStatus; }
            set
            {
                _receiveStatus = value;
                NotifyOfPropertyChange(() => ReceiveStatus);
            }
        }

        /// <summary>
        /// Every option is keyed and valued by localized text, and All maps to an empty string,
        /// which Filter reads as no filter. Filter compares search values with GetLanguageValue
        /// results, so the language keys used here and there must match.
        /// </summary>
        private void InitSearchOption()
        {
            BillStatuses = new Dictionary<string, string>
                         {
                            { GetLanguageValue("All"), "" },
                            { GetLanguageValue("NoCompletedOutWarehouse"), GetLanguageValue("NoCompletedOutWarehouse") },
                            { GetLanguageValue("CompletedOutWarehouse"), GetLanguageValue("CompletedOutWarehouse") }
                          };
            SetSearchValue("BillStatus", "");

            PayStatuses = new Dictionary<string, string>
                         {
                            { GetLanguageValue("All"), "" },
                            { GetLanguageValue("NoCompletedCollectAmount"),GetLanguageValue("NoCompletedCollectAmount") },
                            { GetLanguageValue("CompletedCollectAmount"),GetLanguageValue("CompletedCollectAmount") }
                          };
            SetSearchValue("PayStatus", "");

            InvoicesStatus = new Dictionary<string, string>
                         {
                            { GetLanguageValue("All"), "" },
                            { GetLanguageValue("NoCompletedMakeInvoice"), GetLanguageValue("NoCompletedMakeInvoice") },
                            { GetLanguageValue("CompletedMakeInvoice"), GetLanguageValue("CompletedMakeInvoice") }
                          };
            SetSearchValue("InvoiceStatus", "");

            ReceiveStatus = new Dictionary<string, string>
                         {
                            { GetLanguageValue("All"),""},
                            { GetLanguageValue("NoReceive"), GetLanguageValue("NoReceive") },
                            { GetLanguageValue("HaveReceive"), GetLanguageValue("HaveReceive") },
                            { GetLanguageValue("HaveCancel"), GetLanguageValue("HaveCancel") }
                         };
            SetSearchValue("ReceiveStatus", "");
        }

        /// <summary>
        /// Clears every search value and re-queries, which restarts at page one.
        /// </summary>
        public override void ClearSearchOptions()
        {
            ClearSearchListValue();
            Filter();
        }

        /// <summary>
        /// State filters: null means no filter. Delivery, pay and invoice use 0 and 1, and receive
        /// status uses 1 to 3, as set in Filter.
        /// </summary>
        protected int? _filterDeliveryState { get; set; }//发货状态
        private int? _filterPayState;//收款状态
        private int? _filterInvoiceState;//开票状态
        private int? _filterReceiveStatus;//接收状态
        protected string _filterKey;
        /// <summary>
        /// The date filters hold short-date strings, or null when the input is not a valid date.
        /// </summary>
        protected string _filterSaleStart;
        protected string _filterSaleEnd;
        protected string _filterDeliveryStart;
        protected string _filterDeliveryEnd;
        protected string _filterProdKey;
        protected string _filterPropMappingName;
        protected string _filterPropValue;

        public void FilterInfos(KeyEventArgs e = null)
        {
            // The base handler always runs. The query itself runs only for Enter or a programmatic
            // call with no key event, so other key presses only update the inputs.
            base.FilterInfos(e);

            if (e != null && e.Key != Key.Return)
            {
                return;
            }
            Filter();
        }

        private void Filter()
        {
            // Until the first load has completed, search changes are not turned into queries.
            if (!IsLoadDataCompleted)
            {
                return;
            }

            // The query reads from a copy of SearchList, so edits made afterwards do not change
            // this query's values.
            UsingSearchList = SearchList.ToDictionary(searchItem => searchItem.Key, searchItem => searchItem.Value);
            _filterKey = GetUsingSearchValue("KeyWords");//关键字赋值
            _filterProdKey = GetUsingSearchValue("ProdKeyWords");//产品关键字赋值

            #region 单据进度
            // The bill status text is mapped to _filterDeliveryState: All or empty gives null, not
            // completed gives 0, and completed gives 1. Text matching none of these leaves the
            // previous value in place.
            var billStatus = GetUsingSearchValue("BillStatus");//单据进度
            if (billStatus == GetLanguageValue("All") || billStatus.IsNullOrEmpty())
            {
                _filterDeliveryState = null;
            }
            else if (billStatus == GetLanguageValue("NoCompletedOutWarehouse"))
            {
                _filterDeliveryState = 0;
            }
            else if (billStatus == GetLanguageValue("CompletedOutWarehouse"))
            {
                _filterDeliveryState = 1;
            }
            #endregion

            #region 收款进度
            // The pay status follows the same text-to-number mapping into _filterPayState.
            var payStatus = GetUsingSearchValue("PayStatus");//收款进度
            if (payStatus == GetLanguageValue("All") || payStatus.IsNullOrEmpty())
            {
                _filterPayState = null;
            }
            else if (payStatus == GetLanguageValue("NoCompletedCollectAmount"))
            {
                _filterPayState = 0;
            }
            else if (payStatus == GetLanguageValue("CompletedCollectAmount"))
            {
                _filterPayState = 1;
            }
            #endregion

            #region 发票进度
            // The invoice status follows the same mapping into _filterInvoiceState.
            var invoicesStatus = GetUsingSearchValue("InvoiceStatus");//开票进度
            if (invoicesStatus == GetLanguageValue("All") || invoicesStatus.IsNullOrEmpty())
            {
                _filterInvoiceState = null;
            }
            else if (invoicesStatus == GetLanguageValue("NoCompletedMakeInvoice"))
            {
                _filterInvoiceState = 0;
            }
            else if (invoicesStatus == GetLanguageValue("CompletedMakeInvoice"))
            {
                _filterInvoiceState = 1;
            }
            #endregion

            #region 接收状态
            // The receive status maps not received to 1, received to 2 and cancelled to 3. All or
            // empty gives null.
            var receiveStatus = GetUsingSearchValue("ReceiveStatus");//接收状态
            if (receiveStatus == GetLanguageValue("All") || receiveStatus.IsNullOrEmpty())
            {
                _filterReceiveStatus = null;
            }
            else if (receiveStatus == GetLanguageValue("NoReceive"))
            {
                _filterReceiveStatus = 1;
            }
            else if (receiveStatus == GetLanguageValue("HaveReceive"))
            {
                _filterReceiveStatus = 2;
            }
            else if (receiveStatus == GetLanguageValue("HaveCancel"))
            {
                _filterReceiveStatus = 3;
            }
            #endregion



            // Dates are parsed with the current culture and written back as short-date strings,
            // which drops any time part. Empty or unparsable input becomes null, meaning no date
            // bound.
            _filterSaleStart = DateTime.TryParse(GetUsingSearchValue("DateStart"), out var dateStart) ? dateStart.ToShortDateString() : null;//下单开始日期赋值
            _filterSaleEnd = DateTime.TryParse(GetUsingSearchValue("DateEnd"), out DateTime dateEnd) ? dateEnd.ToShortDateString() : null;//下单结束日期赋值

            _filterDeliveryStart = DateTime.TryParse(GetUsingSearchValue("DeadlineDateStart"), out DateTime deadlineDateStart) ? deadlineDateStart.ToShortDateString() : null;//交货开始日期赋值
            _filterDeliveryEnd = DateTime.TryParse(GetUsingSearchValue("DeadlineDateEnd"), out DateTime deadlineDateEnd) ? deadlineDateEnd.ToShortDateString() : null;//交货结束日期赋值

            // The custom-property filter is taken over only when the selected name is a known
            // custom property. Otherwise both custom fields keep their earlier values.
            if (CustomPropNames != null
                && CustomPropNames.ContainsKey(GetSearchValue(FilterCustomPropName)))
            {
                _filterPropMappingName = GetSearchValue(FilterCustomPropName);
                _filterPropValue = GetSearchValue(FilterCustomPropValue);
            }
            // Every filter change restarts at page one and recomputes the page count.
            LoadData(1, true);
        }

        [CheckWebCustomProp]
        [Authority(Module = ModuleAuthority.Finance_SaleOrderAdd)]
        public override void New()
        {
            // ShowCustomSerialNumSettingOnce is called before the new sale-order detail opens.
            ViewHelper.ShowCustomSerialNumSettingOnce();

            ViewManager.ShowDetail<ISaleOrderBillDetailViewModel>(DetailViewModelMode.New);
        }

        [Authority(Module = ModuleAuthority.Finance_SaleOrderModify)]
        public override void Modify()
        {
            // Modify acts on the current order. It needs a selection and rejects orders with
            // InterchangeStatus 1, 2 or 3.
            if (CheckIsSearchDeleted())
            {
                return;
            }
            var currentInfos = GetCurrentInfos();
            if (!ViewHelper.HasItemsSelected(currentInfos, MessagePopUpPanel))
            {
                return;
            }

            if (currentInfos.Any(x => x.InterchangeStatus == 1 || x.InterchangeStatus == 2 || x.InterchangeStatus == 3))//有客户订单
            {
                MessageDialogEx.ShowWarning(SelfView, "CanNotOperateOrderMsg");//您不可以操作由客户订单生成的销售订单数据
                return;
            }

            // Orders marked IsWebData open a separate dialog instead of the edit screen.
            if (GetCurrentInfo().IsWebData)
            {
                //系统预设数据，编辑入口关闭
                WebMessageDialogView.ShowDialogEx();
                return;
            }

            ViewManager.ShowDetail<ISaleOrderBillDetailViewModel>(DetailViewModelMode.Modify,
                                                                    GetCurrentInfo());
        }

        [Authority(Module = ModuleAuthority.Finance_SaleOrderDelete)]
        public override void Delete()
        {
            if (CheckIsSearchDeleted())
            {
                return;
            }
            var currentInfos = GetCurrentInfos();
            if (!ViewHelper.HasItemsSelected(currentInfos, MessagePopUpPanel))
            {
                return;
            }

            // Delete blocks InterchangeStatus 1 or 2; unlike Modify, status 3 is allowed here.
            if (currentInfos.Any(x => x.InterchangeStatus == 1 || x.InterchangeStatus == 2))//有客户订单
            {
                MessageDialogEx.ShowWarning(SelfView, "CanNotOperateOrderMsg");//您不可以操作由客户订单生成的销售订单数据
                return;
            }

            Delete(currentInfos);
        }

        public void Delete(SaleOrderBillInfo info, Action completedAction)
        {
            if (CheckIsSearchDeleted())
            {
                return;
            }
            // Single-order delete for callers outside the list. completedAction runs after the
            // server answers the delete request.
            Delete(new List<SaleOrderBillInfo> { info }, completedAction);
        }

        private void Delete(List<SaleOrderBillInfo> infos, Action complatedAction = null)
        {
            // The delete request is built from the bill numbers of the orders.
            var codes = infos.Select(r => r.BillNo).ToList();
            //在删除订单之前，请求一次是否存在出库单
            this.QuabevoRequest(() =>
            {
                return QuabevoSaleOrderRequestInfo.WillDelete(codes);
            }, delegate (QuabevoResponseInfoBase x)
            {
                x.SaftyInvoke<QuabevoDataResultResponse>(delegate (QuabevoDataResultResponse ar)
                {
                    // A result of "1" from WillDelete means out-warehouse bills exist for these
                    // orders.
                    var hasOutBill = ar.Result.SafelyConvertTo<string>() == "1";
                    // Without out-warehouse delete permission, hasOutBill is forced to false, so
                    // the warning dialog is built as if no out-warehouse bill existed.
                    var authority = new AuthorityAttribute { Module = ModuleAuthority.Product_WarehouseOutBillDelete, IsNoMsg = true };//设置删除的级联权限
                    var bl = authority.Execute();
                    if (!bl)
                    {
                        hasOutBill = false;
                    }

                    //删除询问框
                    var deleteSaleWarnView = new DeleteSaleWarnView(hasOutBill) { Owner = SelfView };
                    // The blur effect is applied while the dialog is modal and is removed on both
                    // the cancel and the confirm path.
                    ViewManager.ApplyBlurEffect();
                    bool? result = deleteSaleWarnView.ShowDialog();
                    // A null or false dialog result cancels the delete.
                    if (!result.GetValueOrDefault() || !result.HasValue)
                    {
                        ViewManager.ResetWindowEffect();
                        return;
                    }
                    ViewManager.ResetWindowEffect();

                    //是否级联删除出库单
                    var isCascaded = deleteSaleWarnView.DeleteOutWarehouse;

                    this.QuabevoRequest(() =>
                    {
                        // The cascade choice is sent as "1" or "0".
                        return QuabevoSaleOrderRequestInfo.Delete(codes, isCascaded ? "1" : "0");
                    }, delegate (QuabevoResponseInfoBase y)
                    {
                        y.SaftyInvoke<QuabevoDeleteResponse>(quabevoResponse =>
                        {
                            // The success popup appears only when every requested order was
                            // deleted. The completion action and the reload from page one run
                            // after the response in either case.
                            if (quabevoResponse.SuccessCount == codes.Count)
                            {
                                MessagePopUpPanel.Show("Message_DeleteSuccessfully");
                            }
                        });
                        complatedAction?.Invoke();
                        InitData();
                    });
                });
            });
        }

        public override void Read()
        {
            // Opens the current order; with nothing selected, Read(null) returns without opening
            // anything.
            Read(GetCurrentInfo());
        }

        public override void Read(SaleOrderBillInfo info)
        {
            if (info == null)
            {
                return;
            }
            ViewManager.ShowReadDetail<IReadSaleOrderBillDetailViewModel>(info);
        }
        #endregion


        /// <summary>
        /// Both styles are looked up once, when the class is first used. FindResource throws if a
        /// key is missing, so these resources must already be loaded in the application.
        /// </summary>
        private static readonly Style CommonStyle = (Style)Application.Current.FindResource("DataGridOperationButtonStyle");

        private static readonly Style HighligthStyle = (Style)Application.Current.FindResource("GreenSWidthToolTipButtonStyle");

        /// <summary>
        /// All three button styles start with the common style; Navigate switches a style to the
        /// highlighted one for its filter.
        /// </summary>
        private Style _nonDeliveryStyle = CommonStyle;
        private Style _nonPaymentStyle = CommonStyle;
        private Style _nonInvoiceStyle = CommonStyle;

        public Style NonDeliveryStyle
        {
            get
            {
                return _nonDeliveryStyle;
            }
            set
            {
                _nonDeliveryStyle = value;
                NotifyOfPropertyChange(() => NonDeliveryStyle);
            }
        }

        public Style NonPaymentStyle
        {
            get
            {
                return _nonPaymentStyle;
            }
            set
            {
                _nonPaymentStyle = value;
                NotifyOfPropertyChange(() => NonPaymentStyle);
            }
        }

        public Style NonInvoiceStyle
        {
            get
            {
                return _nonInvoiceStyle;
            }
            set
            {
                _nonInvoiceStyle = value;
                NotifyOfPropertyChange(() => NonInvoiceStyle);
            }
        }

        #region *  报表中心 *  产品销售统计表
        public void OpenSaleAggregateReport()
        {
            // The product sales report opens with no bill context.
            ClassFactory.GetInstance<IReportBuilder>().OpenReportFromModule(SelfView, "SaleAggregateByProductBasic", null);
        }
        #endregion
        #region *  报表中心 *  销售订单回款开票统计表
        public void OpenPayAndInvoiceReport()
        {
            // The payment and invoice report receives the current order as its context.
            ClassFactory.GetInstance<IReportBuilder>().OpenReportFromModule(SelfView, "SalePayInvoiceDetailBasic", GetCurrentInfo());
        }

        #endregion

        public void ModifyPropertyInDetail(string propertyName, string oldValue, object value)
        {
            // This runs only when the active item is a sale-order detail that has a current
            // SaleOrderBillInfo.
            if (!(ContainerViewModel.GetActiveItem() is ISaleOrderBillDetailViewModel))
            {
                return;
            }
            var bi = ContainerViewModel.GetActiveItem() as ISaleOrderBillDetailViewModel;
            if (bi == null)
            {
                return;
            }
            var currBi = bi.GetCurrentInfo() as SaleOrderBillInfo;
            if (currBi == null)
            {
                return;
            }
            // propertyName must name a public property of SaleOrderBillInfo. The value is replaced
            // only when its current text equals oldValue. For example, a current "A" with oldValue
            // "A" becomes the new value, while a current "C" or null is left alone.
            object obj = typeof(SaleOrderBillInfo).GetProperty(propertyName).GetValue(currBi, null);
            if (obj == null || obj.ToString() != oldValue)
            {
                return;
            }

            // After the property is set, InitProjectInfo receives the new value's text, or null
            // when the new value is null.
            typeof(SaleOrderBillInfo).GetProperty(propertyName).SetValue(bi.GetCurrentInfo(), value, null);
            bi.InitProjectInfo(value?.ToString());
        }


        public string GetTableName()
        {
            // Returns a fixed table name for this list.
            return "BILL_SALE_ORDER";
        }

        /// <summary>
        /// 帮助
        /// </summary>
        public void OpenHelp()
        {
            // Opens a fixed help page through HttpHelper.
            var url = @"http://www.vendor.example/info/assistant-assale.htm?source=1";
            HttpHelper.OpenUrl(url);
        }

        [Authority(Module = ModuleAuthority.Finance_SaleOrderAdd)]
        public override void Import()
        {
            if (CheckIsSearchDeleted())
            {
                return;
            }
            // Import needs add permission and rejects deleted search results. The rest runs in the
            // callback given to ViewHelper.IsCheckBillFinished.
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                //弹出过滤对话框
                var filterWindow = new ImportExcelFilterDialogView(SystemModule.SaleBill);
                ViewManager.ApplyBlurEffect();
                bool? result = filterWindow.ShowDialog();
                ViewManager.ResetWindowEffect();
                // Only an explicit false cancels the import. A null dialog result continues with
                // ImportFilePath.
                if (result.HasValue && !result.Value)
                {
                    return;
                }
                string importFilePath = filterWindow.ImportFilePath;

                byte[] bytesImport = null;
                try
                {
                    // The whole file is read into memory. An IOException, for example when the
                    // file is in use, is logged on a background task and reported with a warning.
                    bytesImport = FileHelper.GetBytes(importFilePath);
                }
                catch (IOException e)
                {
                    WpfTask.FactoryStartNew(() => LogHelper.WriteExceptionToLog(e, customMsg: "导入导出异常"));
                    //如果文件被占用提示一下
                    MessageDialogView.ShowWarning(SelfView, "Message_FileReferenced!");

                    return;
                }

                this.QuabevoRequest(() =>
                {
                    // The server receives the file name without its directory, together with the
                    // file bytes.
                    return QuabevoSaleOrderRequestInfo.Import(Path.GetFileName(importFilePath), bytesImport);
                }, delegate (QuabevoResponseInfoBase x)
                {

                    x.SaftyInvoke<QuabevoImportResponse>(quabevoResponse =>
                    {
                        //有错误时，询问是否下载错误文件
                        if (quabevoResponse.FailNum != 0)
                        {
                            // When some rows failed, the dialog shows the success and failure
                            // counts. Choosing OK downloads the error file.
                            var dialogResult = MessageDialogView.ShowDialog(SelfView, string.Format(GetLanguageValue("ImportPartSupplierSuccessfullyMsg"), quabevoResponse.SuccessNum, quabevoResponse.FailNum), MessageDialogButton.OKCancel, MessageDialogImage.Information, GetLanguageValue("Download"), null, GetLanguageValue("PromptingMessage"), CloseWindowCommand.Cancel, false);
                            if (dialogResult == MessageDialogResult.OK)
                            {
                                // The error file is requested by RealFileName and offered for
                                // saving under ShowFileName. The bytes overwrite the chosen file,
                                // which is then opened with ExcelHelper. An IOException while
                                // writing shows a warning instead.
                                this.QuabevoRequest(() => QuabevoSaleOrderRequestInfo.DownloadError(quabevoResponse.RealFileName),
                                    x1 => x1.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse1 =>
                                    {
                                        SaveFileDialog sfd = new SaveFileDialog
                                        {
                                            Filter = "Excel 2003(*.xls)|*.xls",
                                            FileName = quabevoResponse.ShowFileName
                                        };
                                        var r = sfd.ShowDialog();
                                        if (r.HasValue && r.Value)
                                        {
                                            try
                                            {
                                                byte[] b = quabevoResponse1.Data;
                                                using (System.IO.FileStream fs = new System.IO.FileStream(sfd.FileName, System.IO.FileMode.Create))
                                                {
                                                    fs.Write(b, 0, b.Length);
                                                }

                                                ExcelHelper.OpenExcel(sfd.FileName);
                                            }
                                            catch (IOException) { MessageDialogView.ShowWarning(SelfView, "DownloadImportErrorMsg"); }
                                        }
                                    }));
                            }
                        }
                        else
                        {
                            // All rows succeeded, so only the success count is shown.
                            ContainerViewModel.MessagePopUpPanel.Show(string.Format(GetLanguageValue("ImportCustomerSuccessfullyMsg"), quabevoResponse.SuccessNum));
                        }
                        //导入部分或全部成功时，刷新界面
                        if (quabevoResponse.FailNum != quabevoResponse.TotalNum)
                        {
                            // The list reloads when at least one row was imported. For example, 5
                            // rows with 5 failures leave the list as it is, while 2 failures clear
                            // the search and reload page one.
                            ClearSearchOptions();
                            ReLoadData();
                        }

                    });
                });
            });
        }

        /// <summary>
        /// Returns true only for an order whose IsDeleted is true. With a null argument, the
        /// current selection is checked. Callers stop their command when this returns true.
        /// </summary>
        protected bool CheckIsSearchDeleted(SaleOrderBillInfo billInfo = null)
        {
            if (billInfo == null)
            {
                billInfo = GetCurrentInfo();
            }
            // A null IsDeleted counts as not deleted.
            if (billInfo?.IsDeleted != null)
            {
                if (billInfo.IsDeleted.Value)
                {
                    MessageDialogView.ShowDialogEx(SelfView, "抱歉，已删除的数据无法进行此操作。",
                                                       MessageDialogButton.OK);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The explicit interface member forwards to the base implementation and is reachable only
        /// through ISaleOrderBillListManagerViewModel.
        /// </summary>
        void ISaleOrderBillListManagerViewModel.InitSearchProject()
        {
            base.InitSearchProject();
        }
    }
}
