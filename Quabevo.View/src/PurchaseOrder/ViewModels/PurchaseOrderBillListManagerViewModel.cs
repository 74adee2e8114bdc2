/*
 * Runs the purchase-order list screen. It loads one page of orders at a time through
 * QuabevoPurchaseOrderRequestInfo.GetList, using nullable filter fields that Filter fills from the
 * search panel and that Navigate resets for each key of the left tree. It opens child screens for
 * payments, invoices, batch warehouse entry, creation from sale orders, import and reports. Most
 * actions first refuse deleted orders, empty selections and some InterchangeStatus values. A Timer
 * polls for order-status changes every five minutes and shows a taskbar balloon that leads to the
 * matching list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Common.Views;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Service;
using System.IO;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Helpers;
using System.Linq;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Microsoft.Win32;
using Quabevo.Core.Container;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Common.Views;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Interface.SaleOrderBill;
using Quabevo.View.Interface.WarehouseBill;
using Quabevo.View.ListImportExport;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    /// <summary>
    /// Specialises the generic bill list manager for PurchaseOrderBillInfo rows. Its filter fields,
    /// page counters and last server response are shared instance state, which LoadData, Filter,
    /// Navigate and the paging handlers all read and write.
    /// </summary>
    internal class PurchaseOrderBillListManagerViewModel : BillListManagerViewModel<PurchaseOrderBillInfo, IPurchaseOrderBillDetailViewModel>, IPurchaseOrderBillListManagerViewModel
    {
        #region Common
        /// <summary>
        /// Backing field for PageCount. LoadData recomputes it only when asked to reset or when it
        /// is still zero, and NextPageHandle compares against this field.
        /// </summary>
        private int _pageCount;

        /// <summary>
        /// Opens the payment list for one order as a child screen and maximises the child view. The
        /// deleted-order check runs first, so a null argument makes that check look at the grid's
        /// current row before the null test below returns.
        /// </summary>
        public void ShowPaymentList(PurchaseOrderBillInfo currentInfo)
        {
            if (CheckIsSearchDeleted(currentInfo))
            {
                return;
            }
            if (currentInfo == null)
            {
                return;
            }
            var managerViewModel = ClassFactory.GetInstance<IPurchasePaymentBillListManagerViewModel>();
            managerViewModel.Init(currentInfo);

            ActivateItem(managerViewModel);

           // The window state is set only after ActivateItem, so it applies to the screen that was
           // just activated.
           _childView.WindowState = ChildViewState.Maxed;
        }

        public void ShowInvoiceList(PurchaseOrderBillInfo currentInfo)
        {
            if (CheckIsSearchDeleted(currentInfo))
            {
                return;
            }
            if (currentInfo == null)
            {
                return;
            }
            var managerViewModel = ClassFactory.GetInstance<IPurchaseInvoiceBillListManagerViewModel>();
            managerViewModel.Init(currentInfo);

            ActivateItem(managerViewModel);

            _childView.WindowState = ChildViewState.Maxed;
        }

        /// <summary>
        /// Starts a new payment seeded from the grid's current order. The detail view model is put
        /// in New mode before Init, and it opens in the container's second slot next to the list
        /// rather than replacing it.
        /// </summary>
        public void NewPayment()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }
            var addPaymentInfo = new PurchasePaymentBillInfo(currentInfo);
            var addPaymentView = ClassFactory.GetInstance<IPurchasePaymentBillDetailViewModel>();

            addPaymentView.DetailViewModelMode = DetailViewModelMode.New;
            // The callback refreshes the list only when a PurchasePaymentBillInfo comes back. Null
            // or any other object leaves the list as it is.
            addPaymentView.Init(addPaymentInfo, delegate(object obj)
            {
                var hehe = obj as PurchasePaymentBillInfo;
                if (hehe == null)
                {
                    return;
                }
                NotifyPaymentListChanged();
            });
            ContainerViewModel.ActivateItem2(addPaymentView);
            // ActivateItem2 places the detail view, and this call then opens the area that shows
            // it. Both calls are needed for the new payment to appear.
            ContainerViewModel.OpenSelectionContentControl();
        }

        /// <summary>
        /// Mirrors NewPayment for invoices: the new PurchaseInvoiceBillInfo is seeded from the
        /// current order, and a returned invoice reloads the list.
        /// </summary>
        public void NewInvoice()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }
            var addInvoiceInfo = new PurchaseInvoiceBillInfo(currentInfo);
            var addInvoiceView = ClassFactory.GetInstance<IPurchaseInvoiceBillDetailViewModel>();

            addInvoiceView.DetailViewModelMode = DetailViewModelMode.New;
            addInvoiceView.Init(addInvoiceInfo, delegate(object obj)
            {
                var hehe = obj as PurchaseInvoiceBillInfo;
                if (hehe == null)
                {
                    return;
                }
                NotifyInvoiceListChanged();
            });
            ContainerViewModel.ActivateItem2(addInvoiceView);
            ContainerViewModel.OpenSelectionContentControl();
        }

        /// <summary>
        /// Reloads the current page without recomputing PageCount, so the user stays on the same
        /// page while the order's paid figures refresh.
        /// </summary>
        public void NotifyPaymentListChanged()
        {
            RetryLoadData();
        }

        /// <summary>
        /// Same reload as NotifyPaymentListChanged, called after an invoice is saved.
        /// </summary>
        public void NotifyInvoiceListChanged()
        {
            RetryLoadData();
        }

        /// <summary>
        /// Marks Enter as handled inside the child window, so later handlers on the same routed
        /// event do not act on it again.
        /// </summary>
        public void ChildWindowKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Opens a batch payment screen for every selected order. The whole batch is refused if any
        /// selected order has InterchangeStatus 1 or 3, and the refusal warning is shown once for
        /// all of them.
        /// </summary>
        public void BatchPay()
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

            if (currentInfos.Any(x => x.InterchangeStatus == 1 || x.InterchangeStatus == 3))
            {
                MessageDialogEx.ShowWarning(SelfView, "CanNotOperateOrderMsg", MessageBoxButton.OK);
                return;
            }
            var batchPayListManager = ClassFactory.GetInstance<IBatchPurchasePayListManagerViewModel>();
            batchPayListManager.DisplayName = ScreenViewModel.GetLanguageValue("Payment");
            // When the batch screen finishes, it closes the child view and shows the returned
            // object's text as a popup. A null result closes the view silently, and the list is
            // not reloaded here.
            batchPayListManager.Show(currentInfos, delegate(object x)
            {
                CloseChildView();
                if (x != null)
                {
                    MessagePopUpPanel.Show(x.ToString());
                }
            });

            // The batch manager is activated before OpenChildView, in the same order BatchInvoice
            // and BatchEnterWarehouse use.
            ActivateItem(batchPayListManager);

            OpenChildView(batchPayListManager);
        }

        /// <summary>
        /// Same flow as BatchPay with the batch invoice screen. Orders with InterchangeStatus 1 or
        /// 3 block the whole batch here as well.
        /// </summary>
        public void BatchInvoice()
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
            if (currentInfos.Any(x => x.InterchangeStatus == 1 || x.InterchangeStatus == 3))
            {
                MessageDialogEx.ShowWarning(SelfView, "CanNotOperateOrderMsg", MessageBoxButton.OK);
                return;
            }
            var batchInvoiceListManager = ClassFactory.GetInstance<IBatchPurchaseInvoiceListManagerViewModel>();
            batchInvoiceListManager.DisplayName = ScreenViewModel.GetLanguageValue("DeliveredInvoice");
            batchInvoiceListManager.Show(currentInfos, delegate(object x)
            {
                CloseChildView();
                if (x != null)
                {
                    MessagePopUpPanel.Show(x.ToString());
                }
            });

            ActivateItem(batchInvoiceListManager);

            OpenChildView(batchInvoiceListManager);
        }
        /// <summary>
        /// Selects which custom-property set the base class uses for this list.
        /// </summary>
        protected override CustomPropType CustomPropModuleType
        {
            get { return CustomPropType.OrderBillCustomPropInfo; }
        }

        /// <summary>
        /// Resolved through ClassFactory on every read, so each call asks the container for
        /// IContainerPurchaseOrderBillManagerViewModel.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerPurchaseOrderBillManagerViewModel>(); }
        }

        /// <summary>
        /// Total page count shown by the pager. The setter raises change notification so bound
        /// controls update.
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

        private int _currentPage;

        /// <summary>
        /// Page shown by the pager. LoadData sets it before each request, and the paging handlers
        /// change it through this property before passing _currentPage back to LoadData.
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
                NotifyOfPropertyChange(() => CurrentPage);
            }
        }

        /// <summary>
        /// Tip list for the project search box, replaced as a whole by InitProjects after each
        /// load.
        /// </summary>
        public ICollectionView SearchProjectTipCollectionView { get; set; }

        /// <summary>
        /// Last list response from GetList, kept for InitCustomPropNames. It stays null until the
        /// first load completes.
        /// </summary>
        private QuabevoPurchaseOrderListResponse _quabevoListResponse;

        /// <summary>
        /// Fetches all projects without the loading indicator or error handling and turns each
        /// ProjectName into a search tip. The collection view is replaced and then announced, so
        /// the project box always binds to a fresh list.
        /// </summary>
        protected virtual void InitProjects()
        {
            this.QuabevoRequestIgnoreLoadingAndException(QuabevoProjectRequestInfo.GetList,
                                x => x.SaftyInvoke<QuabevoProjectListResponse>(quabevoResponse =>
                                                                      {
                                                                          List<QuabevoSearchTipResponse> projects =
                                                                              quabevoResponse.Infos.Select(
                                                                                  info =>
                                                                                  new QuabevoSearchTipResponse()
                                                                                      {Tip = info.ProjectName}).ToList();

                                                                          SearchProjectTipCollectionView =
                                                                              CollectionViewSource.GetDefaultView(
                                                                                  projects);
                                                                          NotifyOfPropertyChange(
                                                                              () => SearchProjectTipCollectionView);
                                                                      }));
        }

        /// <summary>
        /// Returns the project filter for GetList. It returns an empty string when there is no
        /// search list, no ProjectName key, or the value equals the fixed literal compared here.
        /// Otherwise it returns the chosen name unchanged.
        /// </summary>
        protected string GetFilterProjects()
        {
            if (SearchList == null || !SearchList.ContainsKey("ProjectName") || SearchList["ProjectName"] == "全部")
            {
                return string.Empty;
            }
            return SearchList["ProjectName"];
        }

        #endregion Common

        #region BillListManager
        #region Constructor
        /// <summary>
        /// Both button styles are looked up once from application resources when the type is first
        /// used. FindResource throws if a key is missing, so these resources must already be loaded
        /// before the first instance is created.
        /// </summary>
        private static readonly Style CommonStyle = (Style)Application.Current.FindResource("DataGridOperationButtonStyle");
        private static readonly Style HighligthStyle = (Style)Application.Current.FindResource("GreenSWidthToolTipButtonStyle");
        /// <summary>
        /// Only fills the status dropdowns and clears their search values. Data is loaded later by
        /// OnInitialize.
        /// </summary>
        public PurchaseOrderBillListManagerViewModel()
        {
            InitSearchOption();
        }

        /// <summary>
        /// Checks read permission without showing a message. Without it the screen is flagged
        /// IsNoAuthority and nothing is loaded. The first load happens only while Infos is still
        /// null, so a later initialization keeps the rows already shown.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            //检查授权
            var authority = new AuthorityAttribute()
            {
                Module = ModuleAuthority.ReadPurchaseOrderBill,
                IsNoMsg = true
            };

            if (!authority.Execute())
            {
                IsNoAuthority = true;
                return;
            }

            if (Infos == null)
            {
                InitData();
            }
        }

        /// <summary>
        /// Refreshes keyword suggestions as the user types. The throttle call and
        /// throttleCancelToken let a newer keystroke cancel a pending request. Old tips are cleared
        /// before the sender check, and the text is read once, so the request uses the text present
        /// when it started.
        /// </summary>
        public void SearchTextPopulating(AutoCompleteBoxEx sender)
        {
            SearchTextThrottle();
            SearchTipCollectionView = null;
            if (sender == null)
            {
                return;
            }
            string key = ((AutoCompleteBox)sender).Text;
            
            this.QuabevoRequestIgnoreLoadingAndException(() =>
                QuabevoPurchaseOrderRequestInfo.GetSearchTip(key),
                x => x.SaftyInvoke<QuabevoListSearchTipResponse>(quabevoResponse =>
                                                                  {
                                                                      List<QuabevoSearchTipResponse> listSearchTips =
                                                                          quabevoResponse.Infos.Select(
                                                                              info =>
                                                                              new QuabevoSearchTipResponse() {Tip = info}).
                                                                              ToList();
                                                                      SearchTipCollectionView =
                                                                          CollectionViewSource.GetDefaultView(
                                                                              listSearchTips);
                                                                      NotifyOfPropertyChange(
                                                                          () => SearchTipCollectionView);
                                                                      // PopulateComplete tells the AutoCompleteBox that
                                                                      // the new tips are ready. It is called only inside
                                                                      // the success callback.
                                                                      sender.PopulateComplete();
                                                                  }), throttleCancelToken);
        }

        /// <summary>
        /// Same throttled flow as SearchTextPopulating, but it asks for product tips and fills
        /// SearchProdTipCollectionView.
        /// </summary>
        public void SearchProdTextPopulating(AutoCompleteBoxEx sender)
        {
            SearchTextThrottle();
            SearchTipCollectionView = null;
            if (sender == null)
            {
                return;
            }
            string key = ((AutoCompleteBox)sender).Text;

            this.QuabevoRequestIgnoreLoadingAndException(() =>
                QuabevoPurchaseOrderRequestInfo.GetSearchProdTip(key),
                x => x.SaftyInvoke<QuabevoListSearchTipResponse>(quabevoResponse =>
                                                                  {
                                                                      List<QuabevoSearchTipResponse> listSearchTips =
                                                                          quabevoResponse.Infos.Select(
                                                                              info =>
                                                                              new QuabevoSearchTipResponse() {Tip = info}).
                                                                              ToList();
                                                                      SearchProdTipCollectionView =
                                                                          CollectionViewSource.GetDefaultView(listSearchTips);
                                                                      NotifyOfPropertyChange(
                                                                          () => SearchProdTipCollectionView);
                                                                      sender.PopulateComplete();
                                                                  }), throttleCancelToken);
        }
        #endregion Constructor
        
            #region initial

        /// <summary>
        /// Loads page one and recomputes the page count, as after a filter change.
        /// </summary>
        public void InitData()
        {
            LoadData(1, true);
        }

        /// <summary>
        /// Does nothing until the screen is initialized. CurrentPage is set before the request, so
        /// the pager shows the target page at once. The request stores its response in
        /// _quabevoListResponse, and the completion callback then reads that field instead of its
        /// own argument.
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
                // Every filter field goes to the server in this call, including IsSearchDeleted. A
                // null state field means that status is not filtered.
                _quabevoListResponse = QuabevoPurchaseOrderRequestInfo.GetList(page, QuabevoResponseInfoBase.CountOfPrePage,
                                                              _filterKey,_filterProdKey, GetFilterProjects(), _filterDeliveryState, _filterPayState,
                                                              _filterInvoiceState, _filterReceiveStatus,
                                                              _filterPurchaseStart, _filterPurchaseEnd,
                                                              _filterDeliveryStart, _filterDeliveryEnd, _filterPropMappingName,
                                                              _filterPropValue, IsSearchDeleted);
                return _quabevoListResponse;
            }, x =>
                     {
                         // A new ObservableCollection is built from the response rows, so the grid
                         // gets a fresh collection view on every load.
                         InitInfoCollectionView(new ObservableCollection<PurchaseOrderBillInfo>(_quabevoListResponse.Infos));
                         if (isResetPage || _pageCount == 0)
                         {
                             // Ceiling division. With a CountOfPrePage of 20 and Count 45: 45 / 20
                             // = 2, and 45 % 20 = 5 > 0 adds 1, giving 3 pages. Count 0 gives 0,
                             // which makes the next load recompute again.
                             PageCount = _quabevoListResponse.Count / QuabevoResponseInfoBase.CountOfPrePage + 
                                 (_quabevoListResponse.Count % QuabevoResponseInfoBase.CountOfPrePage > 0 ? 1 : 0);
                         }
                         // Custom-property names and project tips are rebuilt after each page, and
                         // then LoadDataCompleted runs last.
                         InitCustomPropNames();
                         InitProjects();

                         LoadDataCompleted();
                     });
        }

        #endregion initial

        

        #region CustomProfunction

        /// <summary>
        /// Rebuilds the custom-property choices from the latest response and tries to keep the
        /// user's previous choice. It returns early before any load has finished.
        /// </summary>
        public override void InitCustomPropNames()
        {
            if (_quabevoListResponse == null)
            {
                return;
            }

            // The old name and value are read before InitCustomPropNamesInner runs, because that
            // call may overwrite the search values.
            var oldSearchCustomPropName = GetSearchValue(FilterCustomPropName);
            var oldSearchCustomPropValue = GetSearchValue(FilterCustomPropValue);

            CustomPropInfos = new ObservableCollection<CustomPropInfo>(_quabevoListResponse.CustomProps);
            InitCustomPropNamesInner();

            // 原来自定义属性数据不存在，则用第一个自定义属性数据
            if (oldSearchCustomPropName.IsNullOrEmpty())
            {
                return;
            }
            // This test reads the search value as InitCustomPropNamesInner left it. Only when that
            // key is among the rebuilt names are the saved name and value written back and the
            // selected index realigned.
            if (CustomPropNames.ContainsKey(GetSearchValue(FilterCustomPropName)))
            {
                SetSearchValue(FilterCustomPropName, oldSearchCustomPropName);
                SetSearchValue(FilterCustomPropValue, oldSearchCustomPropValue);
                SetSelectedPropIndex(); 
            }
        }

        /// <summary>
        /// Moves the dropdown index to the chosen custom property and clears the value box.
        /// Example: with names enumerated as A, B, C and B chosen, TakeWhile yields only A, so the
        /// index is 1. An unknown name changes nothing.
        /// </summary>
        public override void SelectCustomProp()
        {
            if (!CustomPropNames.ContainsKey(GetSearchValue(FilterCustomPropName)))
            {
                return;
            }
            // 找到要选择自定义属性
            var selectedIndex = CustomPropNames.TakeWhile(prop => prop.Key != GetSearchValue(FilterCustomPropName)).Count();

            SelectedPropIndex = selectedIndex;
            NotifyOfPropertyChange(() => SearchList);
            SetSearchValue(FilterCustomPropValue, null);
        }
        #endregion CustomProfunction

        #region PageFunction
        /// <summary>
        /// Reloads the current page while keeping PageCount, for refreshes after edits.
        /// </summary>
        public override void RetryLoadData()
        {
            LoadData(_currentPage);
        }

        /// <summary>
        /// Goes back to page one and recomputes PageCount.
        /// </summary>
        public override void ReLoadData()
        {
            LoadData(1, true);   
        }
        /// <summary>
        /// No request is sent when already on page one.
        /// </summary>
        public void FirstPageHandle()
        {
            if (CurrentPage == 1)
            {
                return;
            }
            CurrentPage = 1;
            LoadData(_currentPage);
        }

        /// <summary>
        /// Stops at page one. Otherwise it steps back and reloads.
        /// </summary>
        public void PreviousPageHandle()
        {
            if (_currentPage <= 1)
            {
                return;
            }
            
            CurrentPage -= 1;
            LoadData(_currentPage);
        }

        /// <summary>
        /// Stops once _currentPage reaches _pageCount, so with 3 pages page 3 is the last one
        /// requested. With a page count of 0 nothing is loaded.
        /// </summary>
        public void NextPageHandle()
        {
            if (_currentPage >= _pageCount)
            {
                return;
            }
            CurrentPage += 1;
            LoadData(_currentPage);
        }

        /// <summary>
        /// No request is sent when already on the last page. Otherwise it jumps straight to
        /// PageCount.
        /// </summary>
        public void LastPageHandle()
        {
            if (CurrentPage == PageCount)
            {
                return;
            }
            CurrentPage = PageCount;
            LoadData(_currentPage);
        } 
        #endregion PageFunction

        #region OperateFunction

        /// <summary>
        /// Opens batch warehouse entry for the selected orders after four checks: no deleted order,
        /// the usage limit for EnterWarehouse not reached, a non-empty selection, and no order with
        /// InterchangeStatus 1 or 3.
        /// </summary>
        [Authority(Module = ModuleAuthority.AddEnterBill)]
        public void BatchEnterWarehouse()
        {
            if (CheckIsSearchDeleted())
            {
                return;
            }
            if (IsOverLimit(QuabevoCheckLimitRequestInfo.ParamModule.EnterWarehouse))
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
                MessageDialogEx.ShowWarning(SelfView, "CanNotOperateOrderMsg", MessageBoxButton.OK);
                return;
            }

            var batchEnterWarehouseListManager = ClassFactory.GetInstance<IBatchEnterWarehouseListManagerViewModel>();
            batchEnterWarehouseListManager.DisplayName = ScreenViewModel.GetLanguageValue("EnterWarehouse");
            batchEnterWarehouseListManager.Initial(currentInfos);
            // A non-null result closes the child view, shows the message and reloads both this
            // list and the enter-warehouse list, because both now hold changed data. A null result
            // only closes the view.
            batchEnterWarehouseListManager.SetClosedAction(delegate(object x)
                                                               {
                                                                   CloseChildView();
                                                                   if (x != null)
                                                                   {
                                                                       MessagePopUpPanel.Show(x.ToString());
                                                                       RetryLoadData();
                                                                       ClassFactory.GetInstance
                                                                           <IEnterWarehouseBillListManagerViewModel>()
                                                                           .RetryLoadData();
                                                                   }
                                                               });

            ActivateItem(batchEnterWarehouseListManager);
            OpenChildView(batchEnterWarehouseListManager);
        }

        /// <summary>
        /// Handles a selection change in the left tree. The key comes from the item's SelectMark,
        /// or from the item's text when there is none. An open detail screen is asked to let go
        /// before the list switches.
        /// </summary>
        [Authority(Module = ModuleAuthority.ReadPurchaseOrderBill)]
        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            string key = string.Empty;
            // With no event or no new selection nothing is done, so an open detail is not left
            // without its consent.
            if (e == null || e.NewValue == null)
            {
                return;
            }
            else if (e.NewValue is TreeViewItem)
            {
                key = (e.NewValue as TreeViewItemEx).SelectMark;
            }

            // The cached container is cleared before the active item is read, so the checks below
            // see the current item.
            ViewManager.ClearCacheContainer();
            var activeItem = ContainerViewModel.GetActiveItem();
            // Choosing New while a new bill is already being edited does nothing, so that draft is
            // not replaced.
            if (key == "New" && activeItem is IDetailViewModel
                && ((activeItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.New))
            {
                return;
            }
            else if (key == LeftFilterKey)
            {
                if (!(activeItem is IDetailViewModel))
                {
                    return;
                }
                // 如果当前即是详情，且选择了管理界面
                if ((activeItem as IDetailViewModel).DetailViewModelMode != DetailViewModelMode.New)
                {
                    if (activeItem.SaftyGetProperty<bool, IDetailViewModel>(containerViewModel => containerViewModel.CanLeaveWithClose()))
                    {
                        Navigate(key);
                    }
                    return;
                }
            }

            // For any other non-empty key, an open detail that refuses to close stops the switch,
            // and the event is marked handled.
            if (key.IsNotNullOrEmpty() && activeItem != null && activeItem is IDetailViewModel)
            {
                if (!activeItem.SaftyGetProperty<bool, IDetailViewModel>(containerViewModel => containerViewModel.CanLeaveWithClose()))
                {
                    e.Handled = true;
                    return;
                }
            }

            // A tree node without SelectMark navigates by its text.
            if (key.IsNullOrEmpty())
            {
                key = e.NewValue.ToString();
            }
            Navigate(key);
            // 切换激活详情界面的选中的菜单树
            ContainerViewModel.SelectMarkName = key;
            OnActivate();
            
        }

        /// <summary>
        /// Applies one left-tree filter. It resets all three highlight styles, opens a new bill for
        /// New, and otherwise writes search-panel values before calling Filter. Filter then
        /// recomputes every status field from those values, so the SetSearchValue calls decide what
        /// reaches the server. Example: NoCompletedReceiveOrder sets ReceiveStatus to the NoReceive
        /// label, which Filter turns into receive status 1 with all other statuses null.
        /// </summary>
        private void Navigate(string key)
        {
            NonDeliveryStyle = CommonStyle;
            NonPaymentStyle = CommonStyle;
            NonInvoiceStyle = CommonStyle;
            if (key == "New")
            {
                New();
                return;
            }

            switch (key)
            {
                // AllManager and the empty key clear every status and text filter and highlight no
                // button.
                case "AllManager":
                case "":
                    {
                        _filterDeliveryState = _filterInvoiceState = _filterPayState = null;
                        _filterKey = SearchString = _filterProdKey = null;
                        LeftFilterKey = key;
                        SetSearchValue("InvoiceStatus", "");
                        SetSearchValue("PayStatus", "");
                        SetSearchValue("BillStatus", "");
                        SetSearchValue("ReceiveStatus", "");
                        SetSearchValue("ProjectName", "");
                    }

                    break;
                case "NoCompletedReceiveOrder":
                    {
                        _filterDeliveryState = _filterInvoiceState = _filterPayState = null;
                        _filterKey = SearchString = _filterProdKey = null;
                        LeftFilterKey = key;
                        _filterDeliveryState = 0;
                        SetSearchValue("ReceiveStatus", ScreenViewModel.GetLanguageValue("NoReceive"));
                        SetSearchValue("BillStatus", "");
                        SetSearchValue("PayStatus", "");
                        SetSearchValue("InvoiceStatus", "");
                        SetSearchValue("ProjectName", "");

                        NonDeliveryStyle = HighligthStyle;
                    }
                    break;
                // HaveReceive and HaveCancel store AllManager as LeftFilterKey instead of their
                // own key, and only the ReceiveStatus search value differs between the two cases.
                case "HaveReceive":
                    {
                        _filterDeliveryState = _filterInvoiceState = _filterPayState = null;
                        _filterKey = SearchString = _filterProdKey = null;
                        LeftFilterKey = "AllManager";
                        _filterDeliveryState = 0;
                        SetSearchValue("ReceiveStatus", ScreenViewModel.GetLanguageValue("HaveReceive"));
                        SetSearchValue("BillStatus", "");
                        SetSearchValue("PayStatus", "");
                        SetSearchValue("InvoiceStatus", "");
                        SetSearchValue("ProjectName", "");

                        NonDeliveryStyle = HighligthStyle;

                    }
                    break;
                case "HaveCancel":
                    {
                        _filterDeliveryState = _filterInvoiceState = _filterPayState = null;
                        _filterKey = SearchString = _filterProdKey = null;
                        LeftFilterKey = "AllManager";
                        _filterDeliveryState = 0;
                        SetSearchValue("ReceiveStatus", ScreenViewModel.GetLanguageValue("HaveCancel"));
                        SetSearchValue("BillStatus", "");
                        SetSearchValue("PayStatus", "");
                        SetSearchValue("InvoiceStatus", "");
                        SetSearchValue("ProjectName", "");

                        NonDeliveryStyle = HighligthStyle;

                    }
                    break;
                // NonDelivery filters on the NoCompletedEnterWarehouse bill status, which Filter
                // maps to delivery state 0.
                case "NonDelivery":
                    {
                        _filterDeliveryState = _filterInvoiceState = _filterPayState = null;
                        _filterKey = SearchString = _filterProdKey = null;
                        LeftFilterKey = key;
                        _filterDeliveryState = 0;
                        SetSearchValue("BillStatus", ScreenViewModel.GetLanguageValue("NoCompletedEnterWarehouse"));
                        SetSearchValue("PayStatus", "");
                        SetSearchValue("InvoiceStatus", "");
                        SetSearchValue("ReceiveStatus", "");
                        SetSearchValue("ProjectName", "");

                        NonDeliveryStyle = HighligthStyle;
                    }
                    break;
                // NonPayment sets PayStatus to the NoCompletedPayment label, which Filter turns
                // into pay state 0, and highlights the payment button.
                case "NonPayment":
                    {
                        _filterDeliveryState = _filterInvoiceState = _filterDeliveryState = null;
                        _filterKey = SearchString = _filterProdKey = null;
                        LeftFilterKey = key;
                        _filterPayState = 0;
                        SetSearchValue("PayStatus", ScreenViewModel.GetLanguageValue("NoCompletedPayment"));
                        SetSearchValue("BillStatus", "");
                        SetSearchValue("InvoiceStatus", "");
                        SetSearchValue("ProjectName", "");
                        SetSearchValue("ReceiveStatus", "");

                        NonPaymentStyle = HighligthStyle;
                    }
                    break;
                // NonInvoice sets InvoiceStatus to the NoCompletedInvoice label, which Filter
                // turns into invoice state 0, and highlights the invoice button.
                case "NonInvoice":
                    {
                        _filterDeliveryState = _filterPayState = _filterDeliveryState = null;
                        _filterKey = SearchString = _filterProdKey = null;
                        LeftFilterKey = key;
                        _filterInvoiceState = 0;
                        SetSearchValue("InvoiceStatus", ScreenViewModel.GetLanguageValue("NoCompletedInvoice"));
                        SetSearchValue("PayStatus", "");
                        SetSearchValue("BillStatus", "");
                        SetSearchValue("ProjectName", "");
                        SetSearchValue("ReceiveStatus", "");

                        NonInvoiceStyle = HighligthStyle;
                    }
                    break;
                // Any other key clears all filters and the project search value, sets
                // LeftFilterKey to that key and leaves the other search values untouched.
                default:
                    {
                        _filterDeliveryState = _filterInvoiceState = _filterInvoiceState = _filterPayState = null;
                        _filterKey = SearchString = _filterProdKey = null;
                        SetSearchValue("ProjectName", "");
                        LeftFilterKey = key;

                        break;
                    }
            }
            
            // The screen is shown in its container, and IsLoadDataCompleted is set before Filter
            // because Filter does nothing while it is false. The second-slot item is closed
            // afterwards so the list is what remains visible.
            ContainerViewModel.ShowScreenInMe(this);
            IsLoadDataCompleted = true;
            Filter();
            //删除界面跳转
            if (ContainerViewModel.ActiveItem2 != null)
            {
                ContainerViewModel.ActiveItem2.TryClose();
            }
        }
        #endregion OperateFunction

        #region Search Options
        /// <summary>
        /// Label-to-value map for the bill-status dropdown. The All label maps to an empty string,
        /// which Filter reads as no filter.
        /// </summary>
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
        /// Receive-status choices. Unlike the other three maps, they are typed as IDictionary.
        /// </summary>
        public IDictionary<string, string> ReceiveStatus
        {
            get
            {
                return _receiveStatus;
            }
            set
            {
                _receiveStatus = value;
                NotifyOfPropertyChange(() => ReceiveStatus);
            }
        }
        #region Variable

        private Dictionary<string, string> _billStatuses;
        private Dictionary<string, string> _payStatuses;
        private Dictionary<string, string> _invoicesStatus;
        private IDictionary<string, string> _receiveStatus;
        protected string _filterKey;
        protected string _filterProdKey;
        /// <summary>
        /// Null means the status is not filtered. Filter maps delivery, pay and invoice choices to
        /// 0 or 1, and receive choices to 1, 2 or 3.
        /// </summary>
        private int? _filterDeliveryState, _filterPayState, _filterInvoiceState, _filterReceiveStatus;
        /// <summary>
        /// Date bounds are kept as short-date strings, or null when no bound is set. The
        /// custom-property pair keeps its last known name and value.
        /// </summary>
        private string _filterPurchaseStart, _filterPurchaseEnd, _filterDeliveryStart, _filterDeliveryEnd, _filterPropMappingName, _filterPropValue;
        #endregion Variable
        /// <summary>
        /// Builds the four status dropdowns. Each key and value is the same localized label, except
        /// All, which maps to an empty string. The matching search value starts empty. Two options
        /// that resolve to the same label would make the dictionary initializer throw for a
        /// duplicate key.
        /// </summary>
        private void InitSearchOption()
        {
            BillStatuses = new Dictionary<string, string>
                                {
                                    {ScreenViewModel.GetLanguageValue("All"), ""},
                                    {ScreenViewModel.GetLanguageValue("NoCompletedEnterWarehouse"), ScreenViewModel.GetLanguageValue("NoCompletedEnterWarehouse")},
                                    {ScreenViewModel.GetLanguageValue("CompletedEnterWarehouse"), ScreenViewModel.GetLanguageValue("CompletedEnterWarehouse")}
                                };
            SetSearchValue("BillStatus", "");
            PayStatuses = new Dictionary<string, string>
                              {
                                  {ScreenViewModel.GetLanguageValue("All"), ""},
                                  {ScreenViewModel.GetLanguageValue("NoCompletedPayment"), ScreenViewModel.GetLanguageValue("NoCompletedPayment")},
                                  {ScreenViewModel.GetLanguageValue("CompletedPayment"), ScreenViewModel.GetLanguageValue("CompletedPayment")}
                              };
            SetSearchValue("PayStatus", "");
            InvoicesStatus = new Dictionary<string, string>
                                 {
                                     {ScreenViewModel.GetLanguageValue("All"), ""},
                                     {ScreenViewModel.GetLanguageValue("NoCompletedInvoice"), ScreenViewModel.GetLanguageValue("NoCompletedInvoice")},
                                     {ScreenViewModel.GetLanguageValue("CompletedInvoice"), ScreenViewModel.GetLanguageValue("CompletedInvoice")}
                                 };
            SetSearchValue("InvoiceStatus", "");
            ReceiveStatus = new Dictionary<string, string>
                                {
                                    {ScreenViewModel.GetLanguageValue("All"), ""},
                                    {ScreenViewModel.GetLanguageValue("NoReceive"), ScreenViewModel.GetLanguageValue("NoReceive")},
                                    {ScreenViewModel.GetLanguageValue("HaveReceive"), ScreenViewModel.GetLanguageValue("HaveReceive")},
                                    {ScreenViewModel.GetLanguageValue("HaveCancel"), ScreenViewModel.GetLanguageValue("HaveCancel")}
                                };

            SetSearchValue("ReceiveStatus", "");
        }

        /// <summary>
        /// Clears every search value and refilters, which loads page one with no filters.
        /// </summary>
        public override void ClearSearchOptions()
        {
            ClearSearchListValue();
            Filter();
        }

        #endregion Search Options

        #region Filter

        /// <summary>
        /// The base class handles the event first. A key other than Enter stops here, and a call
        /// without an event, such as from a button, filters at once.
        /// </summary>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            base.FilterInfos(e);
            if (e != null && e.Key != Key.Enter)
            {
                return;
            }
            Filter();
        }
        /// <summary>
        /// Turns the search panel into filter fields and loads page one. SearchList is copied into
        /// UsingSearchList, so edits made after this call do not change UsingSearchList until the
        /// next Filter.
        /// </summary>
        private void Filter()
        {
            if (!IsLoadDataCompleted)
            {
                return;
            }
            UsingSearchList =
                SearchList.ToDictionary(searchItem => searchItem.Key, searchItem => searchItem.Value);
            _filterKey = GetUsingSearchValue("KeyWords");
            _filterProdKey = GetUsingSearchValue("ProdKeyWords");
            var billStatus = GetUsingSearchValue("BillStatus");
            // Empty or All means no filter, NoCompletedEnterWarehouse means 0 and
            // CompletedEnterWarehouse means 1. Any other label leaves the previous value in place.
            // The pay and invoice blocks below follow the same pattern.
            if (billStatus == ScreenViewModel.GetLanguageValue("All") || billStatus.IsNullOrEmpty())
            {
                _filterDeliveryState = null;
            }
            else if (billStatus == ScreenViewModel.GetLanguageValue("NoCompletedEnterWarehouse"))
            {
                _filterDeliveryState = 0;
            }
            else if (billStatus == ScreenViewModel.GetLanguageValue("CompletedEnterWarehouse"))
            {
                _filterDeliveryState = 1;
            }

            var payStatus = GetUsingSearchValue("PayStatus");
            if (payStatus == ScreenViewModel.GetLanguageValue("All") || payStatus.IsNullOrEmpty())
            {
                _filterPayState = null;
            }
            else if (payStatus == ScreenViewModel.GetLanguageValue("NoCompletedPayment"))
            {
                _filterPayState = 0;
            }
            else if (payStatus == ScreenViewModel.GetLanguageValue("CompletedPayment"))
            {
                _filterPayState = 1;
            }

            var invoiceStatus = GetUsingSearchValue("InvoiceStatus");
            if (invoiceStatus == ScreenViewModel.GetLanguageValue("All") || invoiceStatus.IsNullOrEmpty())
            {
                _filterInvoiceState = null;
            }
            else if (invoiceStatus == ScreenViewModel.GetLanguageValue("NoCompletedInvoice"))
            {
                _filterInvoiceState = 0;
            }
            else if (invoiceStatus == ScreenViewModel.GetLanguageValue("CompletedInvoice"))
            {
                _filterInvoiceState = 1;
            }

            // Receive status uses 1, 2 and 3 for NoReceive, HaveReceive and HaveCancel, with null
            // for All or empty.
            var receiveStatus = GetUsingSearchValue("ReceiveStatus");
            if (receiveStatus == ScreenViewModel.GetLanguageValue("All") || receiveStatus.IsNullOrEmpty())
            {
                _filterReceiveStatus = null;
            }
            else if (receiveStatus == ScreenViewModel.GetLanguageValue("NoReceive"))
            {
                _filterReceiveStatus = 1;
            }
            else if (receiveStatus == ScreenViewModel.GetLanguageValue("HaveReceive"))
            {
                _filterReceiveStatus = 2;
            }
            else if (receiveStatus == ScreenViewModel.GetLanguageValue("HaveCancel"))
            {
                _filterReceiveStatus = 3;
            }
            DateTime dateTimeStart;
            // Each date is parsed with the current culture and rewritten as a short date. Empty or
            // unparseable text becomes null, so that bound is dropped.
            _filterPurchaseStart = DateTime.TryParse(GetUsingSearchValue("DateStart"), out dateTimeStart)
                                       ? dateTimeStart.ToShortDateString() : null;
            DateTime dateTimeEnd;
            _filterPurchaseEnd = DateTime.TryParse(GetUsingSearchValue("DateEnd"), out dateTimeEnd)
                                     ? dateTimeEnd.ToShortDateString() : null;
            DateTime deliveryDateTimeStart;
            _filterDeliveryStart = DateTime.TryParse(GetUsingSearchValue("DeadlineDateStart"), out deliveryDateTimeStart)
                                  ? deliveryDateTimeStart.ToShortDateString() : null;
            DateTime deliveryDateTimeEnd;
            _filterDeliveryEnd = DateTime.TryParse(GetUsingSearchValue("DeadlineDateEnd"), out deliveryDateTimeEnd)
                                   ? deliveryDateTimeEnd.ToShortDateString() : null;
            // The custom-property filter is updated only when the chosen name exists. Otherwise
            // the previous name and value are still sent.
            if (CustomPropNames != null && CustomPropNames.ContainsKey(GetSearchValue(FilterCustomPropName)))
            {
                _filterPropMappingName = GetSearchValue(FilterCustomPropName);
                _filterPropValue = GetSearchValue(FilterCustomPropValue);
            }
            LoadData(1, isResetPage: true);
        }
        #endregion Filter

        #region Add
        /// <summary>
        /// Shows the custom serial-number setting (the ShowCustomSerialNumSettingOnce call), then
        /// opens an empty purchase-order detail in New mode.
        /// </summary>
        [Authority(Module = ModuleAuthority.AddPurchaseOrderBill)]
        public override void New()
        {
            ViewHelper.ShowCustomSerialNumSettingOnce();
            ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.New);
        }

        /// <summary>
        /// Needs both read permission on sale orders and add permission on purchase orders. It
        /// opens a sale-order picker in the second slot and turns the picked order into a new
        /// purchase order.
        /// </summary>
        [Authority(Module = ModuleAuthority.ReadSaleOrderBill)]
        [Authority(Module = ModuleAuthority.AddPurchaseOrderBill)]
        public void CreateFromSaleOrderBill()
        {
            if (CheckIsSearchDeleted())
            {
                return;
            }
            ViewHelper.ShowCustomSerialNumSettingOnce();
            var viewModel = ClassFactory.GetInstance<ISaleOrderBillSingleSelectionListManagerViewModel>();
            // A null pick is ignored. Otherwise the sale order's detail is fetched in the form
            // used for purchase orders, a New purchase detail is opened with it, and the picker is
            // closed only after that succeeds.
            viewModel.SelectedAction = delegate(SaleOrderBillInfo billInfo, ObservableCollection<SaleOrderBillInfo> selectedInfos)
                                           {
                                               if (billInfo == null)
                                               {
                                                   return;
                                               }
                                               this.QuabevoRequest(() => QuabevoSaleOrderRequestInfo.GetDetailForPurchaseOrder(billInfo.BillNo), 
                                                   x => x.SaftyInvoke<QuabevoSaleOrderDetailResponse>(
                                                      quabevoResponse => quabevoResponse.Info.SaftyInvoke<SaleOrderBillInfo>(
                                                          orderInfo =>
                                                              {
                                                                  ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.New, orderInfo);
                                                                  viewModel.TryClose();
                                                              })));
                                           };
            // The filter is set before activation, and the BillStatus search value is set after
            // it, on the picker that is now shown.
            viewModel.SetFilter(0);

            ContainerViewModel.ActivateItem2(viewModel);
            viewModel.SetSearchValue("BillStatus", ScreenViewModel.GetLanguageValue("NoCompletedOutWarehouse"));
            
        }
        #endregion Add

        #region Modify

        /// <summary>
        /// Stricter than the other actions: InterchangeStatus 1, 2 or 3 on any selected order
        /// blocks editing. Only the grid's current row is opened, even when several rows are
        /// selected, and web data gets its own dialog instead.
        /// </summary>
        [Authority(Module = ModuleAuthority.ModifyPurchaseOrderBill)]
        public override void Modify()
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

            if (currentInfos.Any(x => x.InterchangeStatus == 1 || x.InterchangeStatus == 2 || x.InterchangeStatus == 3))
            {
                MessageDialogEx.ShowWarning(SelfView, "CanNotOperateOrderMsg", MessageBoxButton.OK);
                return;
            }

            if (GetCurrentInfo().IsWebData)
            {
                WebMessageDialogView.ShowDialogEx(null);
                return;
            }
            ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.Modify, GetCurrentInfo());
        }
        #endregion Modify

        #region Delete

        /// <summary>
        /// Deletes all selected orders. Unlike the batch actions, InterchangeStatus 1 or 2 blocks
        /// the delete while 3 is allowed.
        /// </summary>
        [Authority(Module = ModuleAuthority.DeletePurchaseOrderBill)]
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

            if (currentInfos.Any(x => x.InterchangeStatus == 1 || x.InterchangeStatus == 2))
            {
                MessageDialogEx.ShowWarning(SelfView, "CanNotOperateOrderMsg", MessageBoxButton.OK);
                return;
            }

            Delete(currentInfos);
        }

        /// <summary>
        /// Single-order delete for callers such as a detail screen. completedAction runs after the
        /// delete request completes.
        /// </summary>
        public void Delete(PurchaseOrderBillInfo info, Action completedAction)
        {
            if (CheckIsSearchDeleted())
            {
                return;
            }
            Delete(new List<PurchaseOrderBillInfo>(){info}, completedAction);
        }

        public void CalculateReceiverQuantity(LightBillInfo lightBillInfo)
        {
            // The order's received quantities are recounted from its receipts less their returns.
            if (lightBillInfo == null)
            {
                return;
            }
            ClassFactory.GetInstance<IPurchaseOrderService>().CalculateReceiverQuantity(lightBillInfo.BillNo);
        }

        #endregion Delete

        /// <summary>
        /// Two requests run in sequence. WillDelete reports whether the orders are already checked,
        /// a dialog then confirms and asks whether linked warehouse entries go too, and Delete
        /// sends the codes with that choice as "1" or "0". Nothing is deleted if the dialog is
        /// cancelled.
        /// </summary>
        private void Delete(List<PurchaseOrderBillInfo> infos, Action complatedAction = null)
        {
            var codes = infos.Select(r => r.BillNo).ToList();
            this.QuabevoRequest(() => QuabevoPurchaseOrderRequestInfo.WillDelete(codes), x => x.SaftyInvoke<QuabevoDataResultResponse>(ar =>
            {
                string result = ar.Result.SafelyConvertTo<string>();
                // The checked flag is true only for a result of "1", and it is cleared when the
                // user lacks PaymentModify permission, so the dialog is built from both facts.
                bool isBillChecked = result == "1";
                AuthorityAttribute authority =
                    new AuthorityAttribute()
                        {
                            Module = ModuleAuthority.PaymentModify,
                            IsNoMsg = true
                        };
                if (!authority.Execute())
                {
                    isBillChecked = false;
                }
                var deleteWarnView = new DeletePurchaseWarnView(isBillChecked) { Owner = SelfView };
                ViewManager.ApplyBlurEffect();
                var dialogResult = deleteWarnView.ShowDialog();
                // A closed dialog (null) counts the same as Cancel (false). The blur is removed on
                // both paths.
                if (dialogResult.HasValue == false || dialogResult.Value == false)
                {
                    ViewManager.ResetWindowEffect();
                    return;
                }
                ViewManager.ResetWindowEffect();
                bool isCascaded = deleteWarnView.DeleteEnterWarehouse;

                this.QuabevoRequest(() => QuabevoPurchaseOrderRequestInfo.Delete(codes, isCascaded ? "1" : "0"),
                    y =>
                    {
                        y.SaftyInvoke<QuabevoDeleteResponse>(quabevoResponse =>
                        {
                            // The success popup appears only when every code was deleted, for
                            // example 3 of 3. The callback and the reload of page one run after
                            // this block whatever the count.
                            if (quabevoResponse.SuccessCount == codes.Count)
                            {
                                MessagePopUpPanel.Show("Message_DeleteSuccessfully");
                            }
                        });
                        if (complatedAction != null)
                        {
                            complatedAction.Invoke();
                        }
                        InitData();
                    });
            }));

        }

        #region Read

        /// <summary>
        /// Opens the read-only view for the grid's current row. The overload below ignores null.
        /// </summary>
        public override void Read()
        {
            Read(GetCurrentInfo());
        }

        public override void Read(PurchaseOrderBillInfo info)
        {
            if (info == null)
            {
                return;
            }
            ViewManager.ShowReadDetail<IReadPurchaseOrderBillDetailViewModel>(info);
        }
        #endregion Read

        #region Style
        /// <summary>
        /// Style of the not-delivered button. Navigate switches it between CommonStyle and
        /// HighligthStyle to mark the active filter. The payment and invoice styles below work the
        /// same way.
        /// </summary>
        public Style NonDeliveryStyle
        {
            get { return _nonDeliveryStyle; }
            set
            {
                _nonDeliveryStyle = value;
                NotifyOfPropertyChange(() => NonDeliveryStyle);
            }
        }

        public Style NonPaymentStyle
        {
            get { return _nonPaymentStyle; }
            set
            {
                _nonPaymentStyle = value;
                NotifyOfPropertyChange(() => NonPaymentStyle);
            }
        }

        public Style NonInvoiceStyle
        {
            get { return _nonInvoiceStyle; }
            set
            {
                _nonInvoiceStyle = value;
                NotifyOfPropertyChange(() => NonInvoiceStyle);
            }
        }

        /// <summary>
        /// Static fields are initialized before any instance, so these defaults already hold the
        /// loaded style.
        /// </summary>
        private Style _nonDeliveryStyle = CommonStyle;
        private Style _nonPaymentStyle = CommonStyle;
        private Style _nonInvoiceStyle = CommonStyle;
        #endregion Style

        #region Report
        /// <summary>
        /// Opens a module report by its name. The pay-and-invoice report below also passes the
        /// current order, which is null when nothing is selected.
        /// </summary>
        public void OpenPurchaseAggregateReport()
        {
            ClassFactory.GetInstance<IReportBuilder>().OpenReportFromModule(SelfView, "PurchaseAggregateByProdChart", null);
        }

        public void OpenPayAndInvoiceReport()
        {
            // 打开报表
            ClassFactory.GetInstance<IReportBuilder>().OpenReportFromModule(SelfView, "PurchasePayInvoiceDetailBasic", GetCurrentInfo());
        }
        #endregion Report

        /// <summary>
        /// Updates one property of the purchase order open in the detail screen, but only if its
        /// current value's text equals oldValue. Example: ProjectName "A" with oldValue "A" is set
        /// to the new value, and InitProjectInfo then gets that value's text. A null current value
        /// is never replaced.
        /// </summary>
        public void ModifyPropertyInDetail(string propertyName, string oldValue, object value)
        {
            if (ContainerViewModel.GetActiveItem() is IPurchaseOrderBillDetailViewModel)
            {
                var purchaseOrderBillDetail = ContainerViewModel.GetActiveItem() as IPurchaseOrderBillDetailViewModel;
                if (purchaseOrderBillDetail != null)
                {
                    var info = purchaseOrderBillDetail.GetCurrentInfo() as PurchaseOrderBillInfo;
                    if (info != null)
                    {
                        var propertyValue =
                            typeof(PurchaseOrderBillInfo).GetProperty(propertyName).GetValue(info, null);
                        if (propertyValue != null && propertyValue.ToString() == oldValue)
                        {
                            typeof(PurchaseOrderBillInfo).GetProperty(propertyName)
                                .SetValue(purchaseOrderBillDetail.GetCurrentInfo(), value, null);
                            purchaseOrderBillDetail.InitProjectInfo(value == null ? null : value.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fixed table name for this bill type.
        /// </summary>
        public string GetTableName()
        {
            return "BILL_PURCHASE_ORDER";
        }

        /// <summary>
        /// Opens the fixed help address through HttpHelper.
        /// </summary>
        public void OpenHelp()
        {
            string url = "http://www.vendor-help.example/info/assistant-assbus.htm?source=1";
            HttpHelper.OpenUrl(url);
        }

        #region Import
        /// <summary>
        /// Imports orders from an Excel file. IsCheckBillFinished decides whether the delegate
        /// runs. Only an explicit false from the filter dialog stops the import, and the file is
        /// read whole into bytes before upload.
        /// </summary>
        [Authority(Module = ModuleAuthority.AddPurchaseOrderBill)]
        public override void Import()
        {
            if (CheckIsSearchDeleted())
            {
                return;
            }

            ViewHelper.IsCheckBillFinished(this, delegate
            {
                var importFilterDialog = new ImportExcelFilterDialogView(SystemModule.PurchaseOrder);
                ViewManager.ApplyBlurEffect();
                var returnValue = importFilterDialog.ShowDialog();
                ViewManager.ResetWindowEffect();
                if (returnValue.HasValue && !returnValue.Value)
                {
                    return;
                }
                var importFilePath = importFilterDialog.ImportFilePath;
                byte[] bytesImport;
                try
                {
                    bytesImport = FileHelper.GetBytes(importFilePath);
                }
                catch (IOException ex)
                {
                    WpfTask.FactoryStartNew(() => LogHelper.WriteExceptionToLog(ex, null, "导入导出异常", false));
                    MessageDialogView.ShowWarning(SelfView, "Message_FileReferenced!", MessageDialogButton.OK);
                    return;
                }
                this.QuabevoRequest(() =>
                    QuabevoPurchaseOrderRequestInfo.Import(Path.GetFileName(importFilePath), bytesImport), x1 =>
                      x1.SaftyInvoke<QuabevoImportResponse>(quabevoResponse =>
                      {
                          // With any failures, the user is asked whether to download the error
                          // file. For example, 8 successes and 2 failures are filled into the
                          // message in that order.
                          if (quabevoResponse.FailNum != 0)
                          {
                              var result = MessageDialogView.ShowDialog(SelfView,
                                  string.Format(
                                      ScreenViewModel.GetLanguageValue("ImportPartSupplierSuccessfullyMsg"),
                                      quabevoResponse.SuccessNum,
                                      quabevoResponse.FailNum), MessageDialogButton.YesNo, MessageDialogImage.Question,
                                  ScreenViewModel.GetLanguageValue("Download"),
                                  title: ScreenViewModel.GetLanguageValue("PromptingMessage"));
                              if (result == MessageDialogResult.Yes)
                              {
                                  this.QuabevoRequest(
                                      () => QuabevoPurchaseOrderRequestInfo.DownloadError(quabevoResponse.RealFileName),
                                      x => x.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse1 =>
                                      {
                                          var aboutWindow = new SaveFileDialog
                                          {
                                              Filter = "Excel 2003(*.xls)|*.xls",
                                              FileName = quabevoResponse.ShowFileName
                                          };
                                          if (aboutWindow.ShowDialog() == true)
                                          {
                                              byte[] fileBytes;
                                              try
                                              {
                                                  fileBytes = quabevoResponse1.Data;

                                                  // FileMode.Create overwrites an existing file of the
                                                  // chosen name before the downloaded bytes are
                                                  // written and opened in Excel.
                                                  using (var fs = new FileStream(aboutWindow.FileName, FileMode.Create))
                                                  {
                                                      fs.Write(fileBytes, 0, fileBytes.Length);
                                                  }
                                                  ExcelHelper.OpenExcel(aboutWindow.FileName);
                                              }
                                              catch (IOException)
                                              {
                                                  MessageDialogView.ShowWarning(SelfView, "DownloadImportErrorMsg", MessageDialogButton.OK);
                                              }
                                          }
                                      }));
                              }
                          }
                          else
                          {
                              ContainerViewModel.MessagePopUpPanel.Show(
                                  string.Format(ScreenViewModel.GetLanguageValue("ImportCustomerSuccessfullyMsg"),
                                  quabevoResponse.SuccessNum));
                          }

                          // The search is cleared and the list reloaded when at least one row was
                          // imported. Example: TotalNum 10 with FailNum 10 changes nothing, while
                          // FailNum 2 reloads.
                          if (quabevoResponse.FailNum != quabevoResponse.TotalNum)
                          {
                              ClearSearchOptions();
                              ReLoadData();
                          }
                      }));
            });
            
        }
        
        #endregion Import

        #region Warning
        /// <summary>
        /// Returns true, after showing a message, only when the order, or the current row if none
        /// was given, has IsDeleted set to true. A missing row or a null IsDeleted counts as not
        /// deleted.
        /// </summary>
        protected bool CheckIsSearchDeleted(PurchaseOrderBillInfo billInfo = null)
        {
            if (billInfo == null)
            {
                billInfo = GetCurrentInfo();
            }
            if (billInfo != null && billInfo.IsDeleted.HasValue && billInfo.IsDeleted.Value)
            {
                MessageDialogView.ShowDialogEx(SelfView, "抱歉，已删除的数据无法进行此操作。");
                return true;
            }
            return false;
        }

        #endregion Warning

        #region Notify Change
        /// <summary>
        /// Created once by StartMonitorOrderStatus and rescheduled on later calls, never replaced.
        /// </summary>
        private Timer _timer;

        /// <summary>
        /// The first call builds a map from status type to balloon text and click action, then
        /// starts a Timer that polls at once and every five minutes. Types 1 and 3 open the
        /// sale-order list at NoReceive or HaveCancel, unless CheckWebCustomPropAttribute.ExecuteEx
        /// returns true. Types 2 and 4 open this list at HaveReceive or HaveCancel. Later calls
        /// only restart the schedule.
        /// </summary>
        public void StartMonitorOrderStatus()
        {
            if (_timer == null)
            {
                Dictionary<int, CommonTuple<string, Action>> notifyActionDic =
                    new Dictionary<int, CommonTuple<string, Action>>();
                notifyActionDic[1] = new CommonTuple<string, Action>(ScreenViewModel.GetLanguageValue("YouHaveNewOrderMsg"),
                                               () =>
                                               {
                                                   if (CheckWebCustomPropAttribute.ExecuteEx())
                                                   {
                                                       return;
                                                   }
                                                   var saleOrderBillListManagerViewModel =
                                                       ClassFactory.GetInstance
                                                           <ISaleOrderBillListManagerViewModel>();
                                                   var container =
                                                       saleOrderBillListManagerViewModel.ContainerViewModel;
                                                   ViewManager.ShellViewModel.ShowScreenInMe(container);
                                                   saleOrderBillListManagerViewModel.Navigate("NoReceive");
                                                   Application.Current.MainWindow.WindowState =
                                                       WindowState.Normal;
                                                   Application.Current.MainWindow.Show();
                                                   Application.Current.MainWindow.Activate();
                                               });
                notifyActionDic[2] = new CommonTuple<string, Action>(ScreenViewModel.GetLanguageValue("YouHaveReceiveOrderMsg"),
                                               delegate
                                               {
                                                   var listView = ContainerViewModel;
                                                   ViewManager.ShellViewModel.ShowScreenInMe(listView);
                                                   Navigate("HaveReceive");
                                                   Application.Current.MainWindow.WindowState = WindowState.Normal;
                                                   Application.Current.MainWindow.Show();
                                                   Application.Current.MainWindow.Activate();
                                               });
                notifyActionDic[3] = new CommonTuple<string, Action>(ScreenViewModel.GetLanguageValue("YouHaveCancelOrderMsg"),
                                               (() =>
                                               {
                                                   if (CheckWebCustomPropAttribute.ExecuteEx())
                                                   {
                                                       return;
                                                   }
                                                   var saleOrderBillListManagerViewModel =
                                                       ClassFactory.GetInstance
                                                           <ISaleOrderBillListManagerViewModel>();
                                                   var container =
                                                       saleOrderBillListManagerViewModel.ContainerViewModel;
                                                   ViewManager.ShellViewModel.ShowScreenInMe(container);
                                                   saleOrderBillListManagerViewModel.Navigate("HaveCancel");
                                                   Application.Current.MainWindow.WindowState =
                                                       WindowState.Normal;
                                                   Application.Current.MainWindow.Show();
                                                   Application.Current.MainWindow.Activate();
                                               }));
                notifyActionDic[4] = new CommonTuple<string, Action>(ScreenViewModel.GetLanguageValue("YouHaveCancelOrderMsg"),
                                               delegate
                                               {
                                                   var listView = ContainerViewModel;
                                                   ViewManager.ShellViewModel.ShowScreenInMe(listView);
                                                   Navigate("HaveCancel");
                                                   Application.Current.MainWindow.WindowState = WindowState.Normal;
                                                   Application.Current.MainWindow.Show();
                                                   Application.Current.MainWindow.Activate();
                                               });

                // The callback runs on a thread-pool thread and calls the server synchronously. It
                // does nothing until the login has succeeded.
                _timer = new Timer(x =>
                {
                    if (!LoginStoring.IsLoginSuccess)
                    {
                        return;
                    }
                    try
                    {
                        QuabevoNotifyOrderStatusInfoResponse quabevo =
                            QuabevoPurchaseOrderRequestInfo.NotifyOrderStatusChange();
                        var infos = quabevo.Infos;
                        if (!infos.Any())
                        {
                            return;
                        }
                        // One balloon per poll, chosen by priority 3, then 4, then 1, then 2.
                        // Example: a poll returning types 1 and 4 shows the type 4 message.
                        int typeIndex = 0;
                        if (infos.FirstOrDefault(n => n.OperateType == 3) != null)
                        {
                            typeIndex = 3;
                        }
                        else if (infos.FirstOrDefault(n => n.OperateType == 4) != null)
                        {
                            typeIndex = 4;
                        }
                        else if (infos.FirstOrDefault(n => n.OperateType == 1) != null)
                        {
                            typeIndex = 1;
                        }
                        else if (infos.FirstOrDefault(n => n.OperateType == 2) != null)
                        {
                            typeIndex = 2;
                        }
                        if (typeIndex == 0)
                        {
                            return;
                        }
                        CommonTuple<string, Action> tuple = notifyActionDic[typeIndex];
                        string notifyMsg = tuple.First;
                        Action notifyAction = notifyActionDic[typeIndex].Second;

                        TaskbarIcon taskbarIcon = null;
                        CommonNotifyBalloon quoteNotifyBalloon = null;
                        // The taskbar icon and balloon are created through UIThread.Invoke.
                        // Clicking the balloon clears the open detail before running the mapped
                        // action.
                        UIThread.Invoke(new Action(() =>
                        {
                            taskbarIcon =
                                Application.Current.MainWindow.FindVisualChild<TaskbarIcon>();
                            quoteNotifyBalloon = new CommonNotifyBalloon(notifyMsg, new Action(() =>
                            {
                                ViewManager.ClearDetail();
                                notifyAction();
                            }));
                        }));
                        // The balloon slides in and uses 60 * 1000 as its timeout. Any exception
                        // in the poll is caught and ignored, so the timer keeps firing.
                        taskbarIcon.ShowCustomBalloon(quoteNotifyBalloon, PopupAnimation.Slide, 60 * 1000);

                    }
                    catch
                    {

                    }


                }, null, TimeSpan.FromMinutes(0), TimeSpan.FromMinutes(5));
                return;
            }
            // A zero due time makes the restarted timer poll straight away, then every five
            // minutes.
            _timer.Change(TimeSpan.FromMinutes(0), TimeSpan.FromMinutes(5));
        }
        #endregion Notify Change
        #endregion BillListManager
    }
}
