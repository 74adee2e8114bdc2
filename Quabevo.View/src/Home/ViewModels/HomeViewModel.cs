/*
 * Drives the home screen: recommended suppliers, scrolling system messages, an ad carousel, a VIP
 * expiry prompt, order-delivery to-do lists and a timed reminder bubble. OnInitialize subscribes
 * to the event aggregator and loads VIP info. OnViewLoaded loads the child-account count. Each
 * OnActivate reloads messages, the to-do summary, suppliers, common reports and the
 * unread-quotation flag. Remote calls run on worker threads or a dedicated ad thread, and bound
 * properties and collections are updated through UIThread.Invoke. The view must pass in its
 * reminder RichTextBox and Grid through the two Loaded hooks before ShowHomeReminder can show
 * anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Input;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Home;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoInfo.Soa;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.Authority;
using Quabevo.Data.Entity.Report;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Home.Specific;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Home;
using Quabevo.View.Interface.Infrastructure;
using Quabevo.View.Interface.Product;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.SupplierResource;
using Quabevo.View.Home.Views;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Caliburn.Micro;
using HttpHelper = Quabevo.Core.Common.SOACaller.HttpHelper;
using UIThread = Quabevo.Core.WPF.Common.Threads.UIThread;

namespace Quabevo.View.Home.ViewModels
{
    /// <summary>
    /// A product list manager that also serves as the home view model. Because OnInitialize
    /// subscribes it to the event aggregator, it receives ScheduleCountChangedEventMessage through
    /// Handle.
    /// </summary>
    class HomeViewModel : ListManagerViewModel<ProdInfo>, IHomeViewModel, IHandle<ScheduleCountChangedEventMessage>
    {
        /// <summary>
        /// Milliseconds each ad stays on screen in BeginAdsCarousel, so 5000 means one ad every
        /// five seconds.
        /// </summary>
        private const int AdPeriod = 5000;
        /// <summary>
        /// Placeholder that ShowHomeReminder turns into Environment.NewLine before the text is
        /// shown.
        /// </summary>
        private const string LineBreakSign = "{LineBreak}";
        /// <summary>
        /// Placeholder that ShowHomeReminder replaces with the count argument and then highlights
        /// in the rich text box.
        /// </summary>
        private const string StartCount = "{StartCount}";
        /// <summary>
        /// True while InitRecommendSuppler is working; every exit path of that method sets it back
        /// to false.
        /// </summary>
        private bool _isRecommendSupplerLoading;
        /// <summary>
        /// Recommended suppliers are split over two columns: even list indexes go here and odd ones
        /// go to the right column.
        /// </summary>
        private ObservableCollection<QuabevoRecommendedSupplier> _recommendedSuppliersLeft = new ObservableCollection<QuabevoRecommendedSupplier>();
        private ObservableCollection<QuabevoRecommendedSupplier> _recommendedSuppliersRight = new ObservableCollection<QuabevoRecommendedSupplier>();
        /// <summary>
        /// Selects the supplier panel state the view shows: Subscription, Refresh,
        /// ManageSubscription or Data, as chosen in InitRecommendSuppler.
        /// </summary>
        private RecommendSupplerShowType _recommendSupplerShowType;
        public bool IsRecommendSupplerLoading
        {
            get { return _isRecommendSupplerLoading; }
            set
            {
                _isRecommendSupplerLoading = value;
                NotifyOfPropertyChange(() => IsRecommendSupplerLoading);
            }
        }

        //推荐供应商列数据（左）
        public ObservableCollection<QuabevoRecommendedSupplier> RecommendedSuppliersLeft
        {
            get { return _recommendedSuppliersLeft; }
            set
            {
                _recommendedSuppliersLeft = value;
                NotifyOfPropertyChange(() => RecommendedSuppliersLeft);
            }
        }

        //推荐供应商列数据（右）
        public ObservableCollection<QuabevoRecommendedSupplier> RecommendedSuppliersRight
        {
            get { return _recommendedSuppliersRight; }
            set
            {
                _recommendedSuppliersRight = value;
                NotifyOfPropertyChange(() => RecommendedSuppliersRight);
            }
        }

        public RecommendSupplerShowType RecommendSupplerShowType
        {
            get { return _recommendSupplerShowType; }
            set
            {
                _recommendSupplerShowType = value;
                NotifyOfPropertyChange(() => RecommendSupplerShowType);
            }
        }

        //初始化推荐供应商数据
        public void InitRecommendSuppler()
        {
            // The loading flag is raised before any check so the view shows the loading state at
            // once, even on the early logged-out exit just below.
            IsRecommendSupplerLoading = true;
            // When nobody is logged in, no request is made and the panel asks the user to
            // subscribe.
            if (LoginStoring.IsLoginSuccess == false)
            {
                IsRecommendSupplerLoading = false;
                RecommendSupplerShowType = RecommendSupplerShowType.Subscription;
                return;
            }
            // The remote calls run on a worker thread. Each outcome sets the loading flag and show
            // type together inside UIThread.Invoke, because the view binds to both.
            WpfTask.FactoryStartNew(() =>
                                        {
                                            //订阅供应商为空
                                            var subscriptions = TradeHttpHelper.GetSubscription<TradeSuppSubscriptionInfo>();
                                            // A null subscription result is treated as a failed
                                            // call, so the panel offers Refresh rather than
                                            // Subscription.
                                            if (subscriptions == null)
                                            {
                                                UIThread.Invoke(() =>
                                                                    {
                                                                        IsRecommendSupplerLoading = false;
                                                                        RecommendSupplerShowType = RecommendSupplerShowType.Refresh;
                                                                    });
                                                return;
                                            }
                                            // A successful but empty subscription list means the
                                            // user has nothing subscribed yet, so the panel offers
                                            // Subscription.
                                            if (subscriptions.Count == 0)
                                            {
                                                UIThread.Invoke(() =>
                                                                    {
                                                                        IsRecommendSupplerLoading = false;
                                                                        RecommendSupplerShowType = RecommendSupplerShowType.Subscription;
                                                                    });
                                                return;
                                            }
                                            // When TradeHttpHelper.JudgeSubscriptioninfo returns
                                            // false, the panel shows ManageSubscription and no
                                            // recommendation request is sent.
                                            var isShow = TradeHttpHelper.JudgeSubscriptioninfo();
                                            if (!isShow)
                                            {
                                                UIThread.Invoke(() =>
                                                                    {
                                                                        IsRecommendSupplerLoading = false;
                                                                        RecommendSupplerShowType = RecommendSupplerShowType.ManageSubscription;
                                                                    });
                                                return;
                                            }
                                            // The recommendation request carries the stored login
                                            // token and user id.
                                            var wrapper = QuabevoRecommendedSupplierRequestInfo.New(LoginStoring.Token, LoginStoring.UserId).Request<QuabevoRecommendedSupplierWrapper>();
                                            // A null wrapper, an unsuccessful flag, a null list or
                                            // an empty list all end in the Refresh state with both
                                            // columns left unchanged.
                                            if (wrapper == null || wrapper.IsSuccessful == false || wrapper.Suppliers == null || wrapper.Suppliers.Count == 0)
                                            {
                                                UIThread.Invoke(() =>
                                                                    {
                                                                        IsRecommendSupplerLoading = false;
                                                                        RecommendSupplerShowType = RecommendSupplerShowType.Refresh;
                                                                    });
                                                return;
                                            }

                                            // At most six suppliers are shown. If the server
                                            // returns 9, only the first 6 are kept; with 4, the
                                            // list is used as is.
                                            var suppliers = wrapper.Suppliers.Count > 6 ? wrapper.Suppliers.Take(6).ToList() : wrapper.Suppliers;

                                            UIThread.Invoke(() =>
                                                                {
                                                                    // Both bound collections are cleared on the UI
                                                                    // thread before they are refilled, so no supplier
                                                                    // from an earlier load remains.
                                                                    RecommendedSuppliersLeft.Clear();
                                                                    RecommendedSuppliersRight.Clear();
                                                                    for (int i = 0; i < suppliers.Count; i++)
                                                                    {
                                                                        // Alternating placement: with 5 suppliers, indexes
                                                                        // 0, 2 and 4 go left and 1 and 3 go right, so the
                                                                        // left column holds one more when the count is odd.
                                                                        if (i % 2 == 0)
                                                                        {
                                                                            RecommendedSuppliersLeft.Add(suppliers[i]);
                                                                        }
                                                                        else
                                                                        {
                                                                            RecommendedSuppliersRight.Add(suppliers[i]);
                                                                        } 
                                                                    }
                                                                    // The state switches to Data only after both columns
                                                                    // are filled, so the view never shows a half-built
                                                                    // list.
                                                                    IsRecommendSupplerLoading = false;
                                                                    RecommendSupplerShowType = RecommendSupplerShowType.Data;
                                                                });
                                        });
        }

        /// <summary>
        /// Asks the supplier-resource container to show the recommended-supplier list, then hosts
        /// that container in the shell.
        /// </summary>
        public void OpenRecommendSupplierListView()
        {
            var container = ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>();
            container.ShowRecommandSupplierListView();
            ClassFactory.GetInstance<Quabevo.Shell.Interface.ViewModels.IShellViewModel>().ShowScreenInMe(container);
        }

        public void OpenSubscribeSupplierEditView()
        {
            // A logged-out user gets the login dialog first. If the dialog does not return true,
            // the edit view is not opened.
            if (LoginStoring.IsLoginSuccess == false)
            {
                var bResult = ViewManager.ShowDialog<ILoginViewModel>().ToBool();
                if (!bResult)
                {
                    return;
                }
            }

            var container = ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>();
            // "Home" is passed to the container, just as the detail opener and
            // OpenSupplierResource pass it.
            container.ShowSubscribeSupplierEditView("Home");
            ClassFactory.GetInstance<Quabevo.Shell.Interface.ViewModels.IShellViewModel>().ShowScreenInMe(container);
        }

        /// <summary>
        /// The supplier must not be null, because its LoginName is read to choose which detail view
        /// to open.
        /// </summary>
        public void OpenRecommendSupplierDetailView(QuabevoRecommendedSupplier supplier)
        {
            var container = ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>();
            container.ShowSubscribeSupplierDetailView(supplier.LoginName, "Home");
            ClassFactory.GetInstance<Quabevo.Shell.Interface.ViewModels.IShellViewModel>().ShowScreenInMe(container);
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            // Resolved from ClassFactory on every read rather than cached.
            get { return ClassFactory.GetInstance<IContainerHomeManagerViewModel>(); }
        }

        /// <summary>
        /// Fixed at true. OnActivate still raises change notifications for it, so bindings re-read
        /// it on each activation.
        /// </summary>
        public bool IsShowOrderReport
        {
            get { return true; }
        }

        public bool IsShowWareHouseReport
        {
            get { return true; }
        }

        private int _childAccountCount;
        /// <summary>
        /// Setting the count also raises IsHasChildAccount, because that property is derived from
        /// this one and has no setter of its own.
        /// </summary>
        public int ChildAccountCount
        {
            get { return _childAccountCount; }
            set
            {
                _childAccountCount = value;
                NotifyOfPropertyChange(() => ChildAccountCount);
                NotifyOfPropertyChange(() => IsHasChildAccount);
            }
        }

        public bool IsHasChildAccount
        {
            get { return ChildAccountCount > 0; }
        }

        protected override void OnInitialize()
        {
            // The base initialization runs first. The subscription here is what routes
            // ScheduleCountChangedEventMessage to Handle. LoadMainAccountVipInfo sends its request
            // on the calling thread.
            base.OnInitialize();
            ClassFactory.GetInstance<IEventAggregator>().Subscribe(this);
            LoadMainAccountVipInfo();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // The child-account count is loaded once the view exists, not on every activation.
            LoadChildAccountCount();
        }

        protected override void OnActivate()
        {
            // Every activation refreshes the home data, so returning to the home screen shows
            // current messages, to-dos, suppliers, reports and quotation state.
            base.OnActivate();
            GetSysMessage();
            LoadTodoData(true);
            InitRecommendSuppler();
            GetCommonReport();
            RefreshUnreadQuotations();
            NotifyOfPropertyChange(() => IsShowOrderReport);
            NotifyOfPropertyChange(() => IsShowWareHouseReport);
        }

        public void LoadChildAccountCount()
        {
            // The request ignores the loading indicator and exceptions and is tied to
            // throttleCancelToken. The count changes only when the response holds a non-null list,
            // so a list-less response keeps the previous value.
            this.QuabevoRequestIgnoreLoadingAndException(QuabevoChildAccountRequestInfo.GetList, ar =>
            {
                ar.SaftyInvoke<QuabevoChildAccountInfoListResponse>(quabevoResponse =>
                {
                    var accountList = quabevoResponse.Infos;
                    if (accountList != null)
                    {
                        ChildAccountCount = accountList.Count;
                    }
                });
            }, throttleCancelToken);
        }

        /// <summary>
        /// Our company info holds a company name.
        /// </summary>
        public bool IsOurInfoComplete
        {
            get
            {
                // The value is computed from IOurInfoService on every read and is never cached, so
                // the view only sees a change after NotifyIsOurInfoComplete raises it.
                var ourInfo = ClassFactory.GetInstance<IOurInfoService>().GetOurInfo();
                return ourInfo != null && !string.IsNullOrEmpty(ourInfo.OurName);
            }
        }

        /// <summary>
        /// Call this after the company info may have changed, so that bindings read
        /// IsOurInfoComplete again.
        /// </summary>
        public void NotifyIsOurInfoComplete()
        {
            NotifyOfPropertyChange(() => IsOurInfoComplete);
        }

        /// <summary>
        /// 完善我的公司信息 (shown while IsOurInfoComplete is false)
        /// </summary>
        public void OpenOurInfo()
        {
            // Opens the company-info editor as a modal dialog; this view model does not use its
            // result.
            ViewManager.ShowDialog<IOurInfoDetailViewModel>();
        }

        #region 登录账户

        [LoginAuthor]
        public void Login()
        {

        }

        public void OpenQrCodeWin()
        {
            // Shows the QR-code login dialog as a modal window.
            ViewManager.ShowDialog<IAppLoginQrCodeViewModel>();
        }

        public void Logout()
        {
            // Choosing Cancel in the warning dialog leaves the session untouched.
            if (MessageDialogView.ShowWarning(SelfView, GetLanguageValue("DoOrNotLoginOutMsg"), MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
                return;
            // The logout happens first and the login dialog opens after it. That dialog's result
            // is converted with ToBool but not acted on here.
            LoginHelper.Logout();
            ViewManager.ShowDialog<ILoginViewModel>().ToBool();
        }

        public void Register()
        {
            // Registration uses this view model's view as the owner.
            RegisterHelper.Register(SelfView);
        }
        
        #endregion

        #region 顶部区域

        public void SearchTextPopulating(AutoCompleteBoxEx sender)
        {
            // SearchTextThrottle runs before the new request, and the request is passed
            // throttleCancelToken. The previous tip view is cleared right away.
            SearchTextThrottle();
            SearchTipCollectionView = null;
            // The text is read before the request is sent, so the callback searches with the text
            // the box had when populating began.
            var key = sender.Text;
            this.QuabevoRequestIgnoreLoadingAndException(() => QuabevoProductRequestInfo.GetSearchTip(key), x =>
            {
                x.SaftyInvoke<QuabevoListSearchTipResponse>(quabevoResponse =>
                {
                    // Each returned tip string is wrapped in a QuabevoSearchTipResponse. The list
                    // becomes InfoCollectionView, and PopulateComplete tells the box that results
                    // are ready.
                    List<QuabevoSearchTipResponse> tipList = quabevoResponse.Infos.Select(info => new QuabevoSearchTipResponse { Tip = info }).ToList();
                    InfoCollectionView = CollectionViewSource.GetDefaultView(tipList);
                    sender.PopulateComplete();
                });
            }, throttleCancelToken);
        }

        public void SearchWarehouseProds()
        {
            // Activates the product search-result view as a child, filters it by the "Prod" search
            // value, then maximizes the child view.
            var resultWh = ClassFactory.GetInstance<IProdSearchResultListManagerViewModel>();
            ActivateItem(resultWh);
            resultWh.FilterProds(GetSearchValue("Prod"));
            _childView.WindowState = ChildViewState.Maximized;
        }

        public void SearchWarehouseProds(KeyEventArgs e)
        {
            // On a key event, only Return starts a search. A null argument also passes this check.
            if (e != null && e.Key != Key.Return) return;
            // No search happens until suggestions have filled InfoCollectionView at least once.
            if (InfoCollectionView == null) return;
            SearchWarehouseProds();
        }

        public void OpenSupplierResource()
        {
            // The search value is read now and captured by the loaded action, which runs later
            // once the web view has loaded.
            var searchValue = GetSearchValue("Prod");
            var containerVm = ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>();

            containerVm.ShowWebInteractionView(webInteractionView =>
            {
                // With an empty search value, the web view opens on its own default page and no
                // navigation is set up.
                if (!searchValue.IsNullOrEmpty())
                {
                    webInteractionView.SetLoadedAction(() =>
                    {
                        // The query carries fixed paging and style arguments and the search word.
                        // The word is URL-encoded with the GB2312 code page, not UTF-8.
                        var url = string.Format("{0}?action=hunt&{1}&code=0&order=0&style=v&comProvince=nolimit&word={2}&backFlag=1",
                            QuabevoWebApiUrl.TradeVOHostSite +
                            @"abizclient/supplyResource/hotsupply/search/",
                            @"backFlag=1",
                            HttpUtility.Helper.UrlEncodeHelper.UrlEncode(searchValue, System.Text.Encoding.GetEncoding("GB2312")));
                        webInteractionView.webBrowser.Navigate(url);
                    });
                }
            }, "Home");
            // The container is hosted in the shell only after its web view has been set up, with
            // or without a loaded action.
            ClassFactory.GetInstance<Quabevo.Shell.Interface.ViewModels.IShellViewModel>().ShowScreenInMe(containerVm);
        }

        #endregion

        #region 日程提醒

        public void ScheduleRemind()
        {

        }

        #endregion

        #region 报表区域

        /// <summary>
        /// The reports the user keeps as common ones, in their order.
        /// </summary>
        public void GetCommonReport()
        {
            // When the service cannot be resolved, ReportRecords keeps its old value. Otherwise it
            // is replaced with the common reports in ascending SortNum order.
            var reportRecordService = ClassFactory.GetInstance<IReportRecordService>();
            if (reportRecordService != null)
                ReportRecords = new ObservableCollection<ReportRecord>(reportRecordService.GetCommonReports().OrderBy(x => x.SortNum));
        }

        private ObservableCollection<ReportRecord> _reportRecords;
        public ObservableCollection<ReportRecord> ReportRecords
        {
            get { return _reportRecords; }
            set
            {
                _reportRecords = value;
                NotifyOfPropertyChange(() => ReportRecords);
            }
        }

        private bool _hasUnreadQuotations;

        public bool HasUnreadQuotations
        {
            get { return _hasUnreadQuotations; }
            set
            {
                _hasUnreadQuotations = value;
                NotifyOfPropertyChange(() => HasUnreadQuotations);
            }
        }

        private void RefreshUnreadQuotations()
        {
            // When logged out, the flag keeps whatever value it had.
            if (!Quabevo.Data.Service.LoginStoring.IsLoginSuccess)
            {
                return;
            }
            var quoteService = ClassFactory.GetInstance<IQuoteService>();
            // The flag is true only when the quote service exists and reports at least one unread
            // quote.
            HasUnreadQuotations = quoteService != null && quoteService.NoReadQuoteCount() > 0;
        }

        #endregion

        #region 系统消息  
        private ObservableCollection<QuabevoSysMessage> _sysMessages;
        public ObservableCollection<QuabevoSysMessage> SysMessages
        {
            get { return _sysMessages; }
            set
            {
                _sysMessages = value;
                NotifyOfPropertyChange(() => SysMessages);
            }
        }
        public void OpenSysMessageLink(QuabevoSysMessage info)
        {
            // Opens the message's LinkUrl through the shell.
            ClassFactory.GetInstance<IShellViewModel>().baseMOpenPage(info.LinkUrl);
        }

        public void GetSysMessage()
        {
            // Fetching and filtering run on a worker thread. Each message that passes the filter
            // is added through UIThread.Invoke, and the roll animation starts after the loop.
            WpfTask.FactoryStartNew(() =>
                {
                    var url = "http://www.vendor.example/info/assistant/62617.htm ";
                    // The second argument, 0, is passed to SOAHelper.GetSysMessage along with the
                    // fixed address.
                    var list = SOAHelper.GetSysMessage<IList<QuabevoSysMessage>>(url, 0);
                    // A fresh collection replaces the old one on each call. If the fetch returns
                    // null, the list stays empty and the roll animation is not started.
                    SysMessages = new ObservableCollection<QuabevoSysMessage>();
                    if (list == null)
                        return;
                    foreach (var info in list)
                    {
                        //消息有时间限制
                        var currentTime = DateTime.Now;//获取当前时间
                        DateTime backMsgStartTime;
                        DateTime backMsgEndTime;
                        // A date that fails to parse becomes DateTime.MinValue. An unparseable
                        // StartDate therefore never blocks a message, while an unparseable EndDate
                        // is earlier than now and drops the message.
                        DateTime.TryParse(info.StartDate, out backMsgStartTime);
                        DateTime.TryParse(info.EndDate, out backMsgEndTime);
                        // Only messages whose window contains the current time are kept. A start
                        // in the future or an end in the past skips the message.
                        if (backMsgStartTime > currentTime || backMsgEndTime < currentTime)
                        {
                            continue;
                        }
                        // The loop variable is copied so that each queued add captures its own
                        // message.
                        var message = info;
                        UIThread.Invoke(() => SysMessages.Add(message));
                    }
                    // The animation starts after all adds have been queued, so its width is
                    // measured from the filled list.
                    UIThread.Invoke(BeginRollAnimation);
                });
        }

        /// <summary>
        /// Starts as an empty storyboard so Pause and Resume have something to act on before any
        /// animation runs. ExcuteRollAnimation replaces it.
        /// </summary>
        private Storyboard rollStoryboard = new Storyboard();

        private void BeginRollAnimation()
        {
            // The animation needs the HomeView and its SysMessageListView. If either is missing,
            // nothing is animated.
            var view = GetView() as HomeView;
            if (view == null)
            {
                return;
            }
            var control = view.FindName("SysMessageListView") as ListView;
            if (control == null)
            {
                return;
            }
            // A loaded list is laid out first so that ActualWidth reflects the new messages. An
            // unloaded list starts its animation from its Loaded event, and each call here adds
            // one more such handler.
            if (control.IsLoaded)
            {
                control.UpdateLayout();
                ExcuteRollAnimation(control);
            }
            else
            {
                control.Loaded += (sender, e) => ExcuteRollAnimation(control);
            }
        }

        private void ExcuteRollAnimation(Control control)
        {
            var animation = new DoubleAnimation();

            // The list starts 620 px to the right and scrolls until its right edge passes the left
            // edge. For a list 1000 px wide, the distance is 1620 px and the duration is 1620 × 80
            // = 129600 ms, from 620 to -1000.
            var initialMargin = 620.0;
            var totalLenth = control.ActualWidth + initialMargin;
            // 80 ms per pixel, which is a constant speed of 12.5 px per second whatever the list
            // width.
            var duration = 80;
            var totalTime = totalLenth * duration;

            animation.Duration = new Duration(TimeSpan.FromMilliseconds(totalTime));
            animation.From = initialMargin;
            animation.To = -control.ActualWidth;

            // A new storyboard replaces the old one on each run, so PauseRollAnimation and
            // ResumeRollAnimation act on the latest one. The storyboard repeats forever.
            rollStoryboard = new Storyboard();
            rollStoryboard.Children.Add(animation);
            rollStoryboard.RepeatBehavior = RepeatBehavior.Forever;
            Storyboard.SetTarget(animation, control);
            // The path targets the X of the fourth child (index 3) of a TransformGroup in the
            // control's RenderTransform. The view's list must define that group with a
            // TranslateTransform at that index.
            Storyboard.SetTargetProperty(animation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[3].(TranslateTransform.X)"));
            rollStoryboard.Begin();
        }

        public void PauseRollAnimation()
        {
            // Pause and Resume act on whatever storyboard the field holds at that moment.
            rollStoryboard.Pause();
        }

        public void ResumeRollAnimation()
        {
            rollStoryboard.Resume();
        }
        #endregion

        #region 首页广告  

        /// <summary>
        /// The background thread running the ad carousel. It is null until LoadHomeAd starts it and
        /// again after DisposeHomeAd.
        /// </summary>
        private Thread adThread;
        private HomeAd _currentAd;
        public HomeAd CurrentAd
        {
            get { return _currentAd; }
            set
            {
                _currentAd = value;
                NotifyOfPropertyChange(() => CurrentAd);
            }
        }

        private IList<HomeAd> _homeAds;
        public IList<HomeAd> HomeAds
        {
            get { return _homeAds; }
            set
            {
                _homeAds = value;
                NotifyOfPropertyChange(() => HomeAds);
            }
        }

        public void LoadHomeAd()
        {
            // A default single-image ad is loaded only when no ads exist yet. The carousel thread
            // is started only if none is running.
            if (HomeAds == null || !HomeAds.Any())
            {
                LoadHomeAdFunc("Ad_Enterprise.jpg");
            }
            if (adThread == null)
            {
                // Marked as a background thread so it does not keep the process alive on exit.
                adThread = new Thread(BeginAdsCarousel) { IsBackground = true };
                adThread.Start();
            }
        }

        public void LoadHomeAdFunc(string adsImageName)
        {
            // Builds a one-item ad list from a theme image and sets CurrentAd right away, so the
            // view shows it before the carousel thread runs.
            HomeAds = new List<HomeAd>
                          {
                              new HomeAd
                                  {
                                      // A pack URI into the theme assembly's HomeView image
                                      // folder; the caller supplies only the file name.
                                      ImageUri =@"pack://application:,,,/Quabevo.Special.Theme;Component/DynamicRes/Images/HomeView/" +adsImageName,
                                      LinkUrl = "https://erp.vendor.example/home",
                                      WithLogin = false
                                  }
                          };
            CurrentAd = HomeAds[0];
        }
        private void BeginAdsCarousel()
        {
            // Starts at a random ad. With a single ad, Next(1) returns 0.
            var displayIndex = new Random().Next(HomeAds.Count);
            while (true)
            {
                // Wraps past the end. With 3 ads, the index runs 2, then 3, which resets to 0.
                if (displayIndex >= HomeAds.Count) displayIndex = 0;
                // A copy is taken so the lambda captures this round's index rather than the
                // variable that is incremented below.
                var index = displayIndex;
                // The loop ends once Application.Current is null, which happens during application
                // shutdown.
                var dispatcher = Application.Current;
                if (dispatcher == null)
                    return;
                UIThread.Invoke(() => CurrentAd = HomeAds[index]);
                // Holds each ad for AdPeriod before advancing.
                Thread.Sleep(AdPeriod);
                displayIndex++;
            }
        }
        public void DisposeHomeAd()
        {
            if (adThread == null)
            {
                return;
            }
            // The thread is aborted and the field cleared, so a later LoadHomeAd starts a new
            // carousel.
            adThread.Abort();
            adThread = null;
        }
        public void OpenHomeAd()
        {
            // CurrentAd is read on the UI thread. An ad flagged WithLogin opens a URL built by
            // LoginStoring.CreateUrlWithLogon; any other ad opens its LinkUrl directly.
            UIThread.Invoke(() =>
                                {
                                    if (CurrentAd.WithLogin)
                                    {
                                        HttpHelper.OpenUrl(LoginStoring.CreateUrlWithLogon(CurrentAd.LinkUrl));
                                    }
                                    else
                                    {
                                        HttpHelper.OpenUrl(CurrentAd.LinkUrl);
                                    }
                                });

        }
        #endregion

        #region 主账户 VIP信息
        /// <summary>
        /// Text of the VIP due-date label. It stays empty when no date is shown.
        /// </summary>
        private string _dueDate;

        public string DueDate
        {
            get { return _dueDate; }
            set
            {
                _dueDate = value;
                NotifyOfPropertyChange(() => DueDate);
            }
        }

        private void LoadMainAccountVipInfo()
        {
            // Cleared first so that an old date is not shown when the request fails or the account
            // is outside its VIP period.
            DueDate = "";
            // The request runs on the calling thread. Only the handling of its response is moved
            // onto the UI thread.
            var quabevoDataResultResponse = QuabevoHomeRequestInfo.GetMainAccountVipInfo();
            // A null response leaves the empty due date and shows no dialog.
            if (quabevoDataResultResponse == null)
            {
                return;
            }
            UIThread.Invoke(() =>
                                {
                                    // An expired main account gets a blocking dialog. Any other
                                    // return code goes on to read the VIP dates.
                                    if (quabevoDataResultResponse.ReturnCode == ResponseReturnCode.MainAccountExpired)
                                    {
                                        //增加弹出获取焦点用户的判断
                                        Window window = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive)
                                                                   ?? Application.Current.MainWindow;
                                        // The dialog is owned by the active window, or the main
                                        // window when none is active. It shows the server's ErrMsg
                                        // with a RenewNow button under the PromptingMessage title.
                                        // CloseWindowCommand.Cancel keeps closing the dialog from
                                        // exiting the program.
                                        var result = MessageDialogView.ShowDialogEx(window, quabevoDataResultResponse.ErrMsg,
                                                                         MessageDialogButton.OK,
                                                                         MessageDialogImage.None,
                                                                         GetLanguageValue("RenewNow"), null,
                                                                         GetLanguageValue("PromptingMessage"),
                                                                        CloseWindowCommand.Cancel);// 关闭弹出框不再默认退出程序
                                        // The contact link opened when the user chooses to renew.
                                        var txtUrl = "http://wpa.qq.com/msgrd?v=3&uin=100000000&site=qq&menu=yes";
                                        try
                                        {
                                            // OK launches the renew link. Any other result logs
                                            // out and shows the login dialog. An exception from
                                            // either path is swallowed.
                                            if (result == MessageDialogResultEx.OK)
                                                System.Diagnostics.Process.Start(txtUrl);
                                            else
                                            {
                                                var loginViewModel = ClassFactory.GetInstance<ILoginViewModel>();
                                                loginViewModel.Logout();
                                                // If the login dialog does not return true, the
                                                // method stops here.
                                                if (!ViewManager.ShowDialog(loginViewModel).ToBool())
                                                {
                                                    return;
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        var mainAccountVipInfo = quabevoDataResultResponse.Result;
                                        mainAccountVipInfo.SaftyInvoke(vipInfo =>
                                        {
                                            // Both dates are needed. Without a start or an end
                                            // date, no due date and no warning appear.
                                            if (vipInfo.StartTime != null && vipInfo.EndTime != null)
                                            {
                                                // The comparison uses today's local date at
                                                // midnight, so the time of day does not matter.
                                                var current = DateTime.Now.ToLocalTime().Date;
                                                // A due date and a warning are considered only while
                                                // today lies within the VIP period, both ends
                                                // included.
                                                if (vipInfo.StartTime <= current && current <= vipInfo.EndTime)
                                                {
                                                    // An account marked IsPresent shows no due date.
                                                    // Otherwise the text holds the end date in long date
                                                    // form ({0:D}).
                                                    DueDate = vipInfo.IsPresent ? "" : string.Format("到期时间：{0:D}", vipInfo.EndTime);
                                                    // Days left counts today. If the end date is two
                                                    // days after today, the difference is 2 and lastDays
                                                    // is 3. An end date of today gives 1.
                                                    var lastDays = ((TimeSpan)(vipInfo.EndTime.Value.Date.ToLocalTime() - current)).Days + 1;
                                                    // With three days or fewer left, a renew prompt
                                                    // appears with the day count put into the
                                                    // MainAccountLastExpiredMsg text.
                                                    if (lastDays <= 3)
                                                    {
                                                        var txtUrl = "http://wpa.qq.com/msgrd?v=3&uin=100000000&site=qq&menu=yes";
                                                        UIThread.Invoke(() =>
                                                                           {
                                                                               Window window = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive)
                                                                                               ?? Application.Current.MainWindow;
                                                                               var result = MessageDialogView.ShowDialogEx(window, string.Format(LanguageReader.GetValue("MainAccountLastExpiredMsg"), lastDays),
                                                                                                                MessageDialogButton.OK,
                                                                                                                MessageDialogImage.None,
                                                                                                                GetLanguageValue("RenewNow"), null,
                                                                                                                GetLanguageValue("PromptingMessage"),
                                                                                                                CloseWindowCommand.Cancel);// 关闭弹出框不再默认退出程序
                                                                               try
                                                                               {
                                                                                   // OK launches the renew link. Errors from starting
                                                                                   // the process are ignored, and cancelling does
                                                                                   // nothing more.
                                                                                   if (result == MessageDialogResultEx.OK)
                                                                                       System.Diagnostics.Process.Start(txtUrl);
                                                                               }
                                                                               catch (Exception)
                                                                               {
                                                                               }
                                                                           });
                                                    }
                                                }
                                            }
                                        });
                                    }
                                });
        }
        #endregion

        #region 待办事项

        /// <summary>
        /// Drives the to-do loading indicator. LoadTodoData sets it, and Loading sets and clears it
        /// around each request.
        /// </summary>
        public bool MessageCenterIsLoading
        {
            get { return _messageCenterIsLoading; }
            set
            {
                _messageCenterIsLoading = value;
                NotifyOfPropertyChange(() => MessageCenterIsLoading);
            }
        }

        /// <summary>
        /// The value must not be null. The setter detaches the CollectionChanged handler from the
        /// old list and attaches it to the new one, so the three counts follow later adds and
        /// removes as well as replacement.
        /// </summary>
        public BindableCollection<OrderDelayInfo> OrderList
        {
            get { return _orderList; }
            set
            {
                _orderList.CollectionChanged -= _orderList_CollectionChanged;
                _orderList = value;
                _orderList.CollectionChanged += _orderList_CollectionChanged;
                NotifyOfPropertyChange(() => OrderList);
                NotifyPropertyChange();
            }
        }

        /// <summary>
        /// Any change to the order list, such as an add, a remove or Clear, raises the three count
        /// properties again.
        /// </summary>
        void _orderList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            NotifyPropertyChange();
        }

        /// <summary>
        /// Unlike OrderList, this setter attaches no handler, because no count depends on this
        /// list.
        /// </summary>
        public BindableCollection<OrderDelayInfo> OrderIgnoreList
        {
            get { return _orderIgnoreList; }
            set
            {
                _orderIgnoreList = value;
                NotifyOfPropertyChange(() => OrderIgnoreList);
            }
        }

        /// <summary>
        /// Days of advance warning, taken from AlarmDays in the to-do response.
        /// </summary>
        public int WillOrderRemindDays
        {
            get { return _willOrderRemindDays; }
            set
            {
                _willOrderRemindDays = value;
                NotifyOfPropertyChange(() => WillOrderRemindDays);
            }
        }

        /// <summary>
        /// Total orders in the list, both about to reach and past their delivery deadline.
        /// </summary>
        public int OrderDeliveryDeadlineCount
        {
            get { return OrderList.Count; }
        }

        public int WillDeliveryDeadlineCount
        {
            // Matched on the exact BillType string. Entries of any other type count toward the
            // total only.
            get { return OrderList.Count(x => x.BillType == "WillDeliveryDeadline"); }
        }

        public int HasDeliveryDeadlineCount
        {
            get { return OrderList.Count(x => x.BillType == "HasDeliveryDeadline"); }
        }

        /// <summary>
        /// Raises the three derived counts. Both the OrderList setter and its CollectionChanged
        /// handler call this.
        /// </summary>
        private void NotifyPropertyChange()
        {
            NotifyOfPropertyChange(() => OrderDeliveryDeadlineCount);
            NotifyOfPropertyChange(() => WillDeliveryDeadlineCount);
            NotifyOfPropertyChange(() => HasDeliveryDeadlineCount);
        }

        /// <summary>
        /// Both lists start non-null, so the first OrderList assignment can detach from the old
        /// list and callers can Clear them safely.
        /// </summary>
        private BindableCollection<OrderDelayInfo> _orderList = new BindableCollection<OrderDelayInfo>();
        private BindableCollection<OrderDelayInfo> _orderIgnoreList = new BindableCollection<OrderDelayInfo>();
        private bool _messageCenterIsLoading;
        private int _willOrderRemindDays;

        public void LoadTodoData(bool isJustLoadSummary)
        {
            // When logged out, both lists are emptied and no request is sent.
            if (!LoginStoring.IsLoginSuccess)
            {
                OrderList.Clear();
                OrderIgnoreList.Clear();
                return;
            }
            MessageCenterIsLoading = true;

            var isSummary = isJustLoadSummary;
            // An open child window forces the full detail request, even when only a summary was
            // asked for.
            if (IsChildWindowOpened())
            {
                isSummary = false;
            }

            Loading(() =>
            {
                var responseInfo = isSummary ? QuabevoHomeRequestInfo.GetTodoSummary() : QuabevoHomeRequestInfo.GetTodoDetail();
                return responseInfo;
            }, responseInfo =>
            {
                var todoSummaryResponseInfo = responseInfo as TodoSummaryResponseInfo;

                WillOrderRemindDays = todoSummaryResponseInfo.Summary.Order.AlarmDays;
                // The order list is replaced through the setter, which rewires count tracking, and
                // is sorted by ascending DeliveryDeadlineDate.
                OrderList = new BindableCollection<OrderDelayInfo>(todoSummaryResponseInfo.Summary.Order.OrderList.OrderBy(r => r.DeliveryDeadlineDate));
                // The ignore list is replaced only when the server sends one. Otherwise the
                // previous ignore list stays.
                if (todoSummaryResponseInfo.Summary.Order.OrderIgnoreList != null)
                {
                    OrderIgnoreList = new BindableCollection<OrderDelayInfo>(todoSummaryResponseInfo.Summary.Order.OrderIgnoreList.OrderBy(r => r.DeliveryDeadlineDate));
                }
            });
        }

        public void Ignore(string type, ITodoInfo todoInfo)
        {
            // The server is told first. Only after a successful response does the item move
            // locally, and only for the "OrderDelivery" type. Other types are sent to the server
            // but leave both lists unchanged.
            Loading(() =>
            {
                var responseInfo = QuabevoHomeRequestInfo.Ignore(todoInfo);
                return responseInfo;
            }, responseInfo =>
            {
                switch (type)
                {
                    case "OrderDelivery":
                        var selected = todoInfo as OrderDelayInfo;
                        OrderList.Remove(selected);
                        OrderIgnoreList.Add(selected);
                        break;
                }
            });
        }

        /// <summary>
        /// For any type other than "OrderDelivery", the throw happens inside Loading's worker. No
        /// actionNoCompleted is given, so the exception is dropped and both lists stay as they
        /// were.
        /// </summary>
        public void IgnoreAll(string type)
        {
            Loading(() =>
            {
                switch (type)
                {
                    case "OrderDelivery":
                        var responseInfo = QuabevoHomeRequestInfo.IgnoreAll(OrderList);
                        return responseInfo;
                    default:
                        throw new ArgumentOutOfRangeException("type");
                }
            }, responseInfo =>
            {
                // The orders are copied to the ignore list before Clear. In the reverse order
                // nothing would be left to copy.
                OrderIgnoreList.AddRange(OrderList);
                OrderList.Clear();
            });
        }

        public void ReadOrderBillDetail(OrderDelayInfo info)
        {
            // Uses QuabevoRequest instead of the ignore-loading variant, and shows the order
            // detail read-only.
            this.QuabevoRequest(() => QuabevoPurchaseOrderRequestInfo.GetDetail(info.BillKey), x =>
            {
                x.SaftyInvoke<QuabevoPurchaseOrderDetailResponse>(quabevoResponse =>
                {
                    var readPodBillDetailVm = ClassFactory.GetInstance<IReadPurchaseOrderBillDetailViewModel>();
                    ViewManager.ShowDetail(readPodBillDetailVm, DetailViewModelMode.ReadOnly, quabevoResponse.Info);
                });
            });
        }

        /// <summary>
        /// 打开消息中心
        /// </summary>
        [Module.Bill.Base.Authority.Authority(Module = Module.Bill.Base.Authority.ModuleAuthority.BillInventoryReport)]
        public void OpenMessageCenter(string tab)
        {
            // Full to-do details are reloaded before the message center opens.
            LoadTodoData(false);
            BehaviorLogAttribute.Write("待办事项-弹层打开");
            // More opens the order-delivery tab.
            if (tab == MessageCenterTab.More)
            {
                tab = MessageCenterTab.OrderDelivery;
            }
            // Tab indexes: low stock 0, high stock 1, warehouse check 2, order delivery 0, unread
            // quote 3, schedule 4. A tab matching no case opens nothing.
            switch (tab)
            {
                case MessageCenterTab.UnderLowerQuantity:
                    BehaviorLogAttribute.Write("待办事项-库存低于下限");
                    var msgUnder = ClassFactory.GetInstance<IMessageCenterListManagerViewModel>();
                    msgUnder.SelectedTabIndex = 0;
                    ActivateItem(msgUnder);
                    _childView.WindowState = ChildViewState.Maximized;
                    break;
                case MessageCenterTab.OverUpperQuantity:
                    BehaviorLogAttribute.Write("待办事项-库存高于上限");
                    var msgOver = ClassFactory.GetInstance<IMessageCenterListManagerViewModel>();
                    msgOver.SelectedTabIndex = 1;
                    ActivateItem(msgOver);
                    _childView.WindowState = ChildViewState.Maximized;
                    break;
                case MessageCenterTab.CheckWarehouse:
                    var msgCheckwh = ClassFactory.GetInstance<IMessageCenterListManagerViewModel>();
                    msgCheckwh.SelectedTabIndex = 2;
                    ActivateItem(msgCheckwh);
                    _childView.WindowState = ChildViewState.Maximized;
                    break;
                case MessageCenterTab.OrderDelivery:
                    BehaviorLogAttribute.Write("待办事项-订单交付提醒");
                    var msgOrder = ClassFactory.GetInstance<IMessageCenterListManagerViewModel>();
                    msgOrder.SelectedTabIndex = 0;
                    ActivateItem(msgOrder);
                    _childView.WindowState = ChildViewState.Maximized;
                    break;
                case MessageCenterTab.UnReadQuote:
                    var msgQuote = ClassFactory.GetInstance<IMessageCenterListManagerViewModel>();
                    msgQuote.SelectedTabIndex = 3;
                    ActivateItem(msgQuote);
                    _childView.WindowState = ChildViewState.Maximized;
                    break;
                case MessageCenterTab.Schedule:
                    var msgSchedule = ClassFactory.GetInstance<IMessageCenterListManagerViewModel>();
                    msgSchedule.SelectedTabIndex = 4;
                    ActivateItem(msgSchedule);
                    // The schedule list is refreshed after the view is activated, not before.
                    msgSchedule.RefreshScheduleListData();
                    _childView.WindowState = ChildViewState.Maximized;
                    break;
            }
        }

        #endregion

        #region 动态日历

        //暂时保留日历接口
        public void Handle(ScheduleCountChangedEventMessage message)
        {
        }

        #endregion

        #region 通用方法
        /// <summary>
        /// This runs quabevoAction on a worker thread and shows MessageCenterIsLoading meanwhile.
        /// actionCompleted runs on the UI thread only for a non-null response with Success. An
        /// exception goes to actionNoCompleted if one is given; otherwise it is dropped. A failed
        /// return code calls neither callback.
        /// </summary>
        private void Loading(Func<QuabevoResponseInfoBase> quabevoAction, Action<QuabevoResponseInfoBase> actionCompleted, Action<Exception> actionNoCompleted = null)
        {
            WpfTask.FactoryStartNew(() =>
            {
                // Response and exception are kept outside the try so that the finally block can
                // decide which callback to run.
                QuabevoResponseInfoBase quabevoResponse = null;
                Exception exception = null;
                try
                {
                    // The loading flag is set on the UI thread before the request starts.
                    UIThread.Invoke(() => MessageCenterIsLoading = true);
                    quabevoResponse = quabevoAction.Invoke();
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
                finally
                {
                    // The flag is cleared before any callback runs, so callbacks see loading as
                    // finished.
                    UIThread.Invoke(() => MessageCenterIsLoading = false);
                    if (exception == null)
                    {
                        // A null response or a return code other than Success runs neither
                        // callback and produces no message.
                        if (quabevoResponse != null && quabevoResponse.ReturnCode == ResponseReturnCode.Success)
                        {
                            UIThread.Invoke(() => actionCompleted.Invoke(quabevoResponse));
                        }
                    }
                    else
                    {
                        if (actionNoCompleted != null)
                        {
                            UIThread.Invoke(() => actionNoCompleted.Invoke(exception));
                        }
                    }
                }
            });
        }
        #endregion

        #region 页面底部

        private string _reminderUrl;
        /// <summary>
        /// Link opened when the reminder is clicked. ShowHomeReminder sets it.
        /// </summary>
        public string ReminderUrl
        {
            get { return _reminderUrl; }
            set
            {
                _reminderUrl = value;
                NotifyOfPropertyChange(() => ReminderUrl);
            }
        }

        private RichTextBox _reminderRichBox;

        /// <summary>
        /// The view passes its RichTextBox here on load. Any other object leaves the field null,
        /// and ShowHomeReminder then does nothing.
        /// </summary>
        public void ReminderRichTextBoxLoaded(object richBox)
        {
            _reminderRichBox = richBox as RichTextBox;
        }

        private Grid _reminderGrid;

        /// <summary>
        /// The view passes the reminder's container grid here. ShowHomeReminder and
        /// CloseTimerElapsed show and hide it.
        /// </summary>
        public void ReminderGridLoaded(object grid)
        {
            _reminderGrid = grid as Grid;
        }

        /// <summary>
        /// One-shot timer that hides the current reminder. Each ShowHomeReminder call creates a new
        /// one.
        /// </summary>
        private System.Timers.Timer _closeTimer;

        public void OpenReminderUrl()
        {
            // With no URL, clicking the reminder does nothing.
            if (!String.IsNullOrEmpty(ReminderUrl))
            {
                HttpHelper.OpenUrl(ReminderUrl);
            }
        }

        public void ShowHomeReminder(string content, string count, decimal duration, string url)
        {
            // Nothing is shown until the view has passed in its RichTextBox, or when the content
            // is empty.
            if (_reminderRichBox == null)
            {
                return;
            }

            if (String.IsNullOrEmpty(content))
            {
                return;
            }
            // The URL is stored before the UI work, so the cursor check below sees the new value,
            // including an empty one.
            ReminderUrl = url;
            UIThread.Invoke(() =>
            {
                content = content.Replace(LineBreakSign, Environment.NewLine);
                if (content.Contains(StartCount))
                {
                    // The first occurrence of count is highlighted. The +2 skips the Paragraph and
                    // Run start symbols that TextPointer offsets count. For "You have 5 new" with
                    // count "5", IndexOf gives 9 and the range runs from offset 11 to 12.
                    content = content.Replace(StartCount, count);
                    _reminderRichBox.Document = new FlowDocument(new Paragraph(new Run(content)));
                    var start = _reminderRichBox.Document.ContentStart.GetPositionAtOffset(content.IndexOf(count) + 2);
                    if (start != null)
                    {
                        var end = start.GetPositionAtOffset(count.Length);
                        if (end != null)
                        {
                            TextRange range = new TextRange(start, end);
                            // The count is shown in bold yellow.
                            range.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.Yellow);
                            range.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeights.Bold);
                        }
                    }
                }
                else
                {
                    _reminderRichBox.Document = new FlowDocument(new Paragraph(new Run(content)));
                }
                // Width is 15 px per character plus 30, capped at 900. A 20-character text gets
                // 330 px; 60 characters would need 930, so the width is 900.
                _reminderRichBox.Width = content.Length * 15 + 30 > 900 ? 900 : content.Length * 15 + 30;
                if (!String.IsNullOrEmpty(ReminderUrl))
                {
                    // A hand cursor appears only when there is a link to open.
                    _reminderRichBox.Cursor = Cursors.Hand;
                }
                // The grid from ReminderGridLoaded is made visible here, so the view must also
                // have passed in its grid.
                _reminderGrid.Visibility = Visibility.Visible;

            });

            // Duration is in minutes. Zero gives 300000 ms, which is five minutes, and 1.5 gives
            // 90000 ms. AutoReset false makes the timer fire once.
            _closeTimer = new System.Timers.Timer(duration == 0 ? 300000 : (long)(duration * 60 * 1000)) { AutoReset = false };
            _closeTimer.Elapsed += CloseTimerElapsed;
            _closeTimer.Start();
        }

        /// <summary>
        /// The bubble's close button: hides it now, as the timer would.
        /// </summary>
        public void CloseReminder()
        {
            // The close button only has an effect after a reminder has started a timer. It calls
            // the handler directly, with null event data.
            if (_closeTimer != null)
            {
                CloseTimerElapsed(this, null);
            }
        }

        private void CloseTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (_reminderGrid != null)
            {
                // Only a visible grid is collapsed, so a repeated close changes nothing.
                UIThread.Invoke(() => { if (_reminderGrid.Visibility == Visibility.Visible) _reminderGrid.Visibility = Visibility.Collapsed; });
            }
            // The timer fires on a thread-pool thread, so the Visibility check and change are
            // marshalled to the UI thread.
            _closeTimer.Dispose();
        }
        #endregion
    }
}
