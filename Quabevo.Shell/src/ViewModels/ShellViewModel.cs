/*
 * Hosts the main window's view model: a conductor with one active screen, opened from the top
 * navigation, three drop-down menus and the bottom bar, mostly through ViewManager and
 * ClassFactory. Start-up arrives in GuyWireCompleted on a worker. It starts loading the bottom-bar
 * evaluations in the background and tries the saved login, then on the UI thread shows the home
 * page and, without a login, a login dialog. A side panel holds ProdSelectChildViewModel, and
 * DeactivateItem sends that screen's close to the panel. The Loading overloads drive a shared busy
 * indicator and run work off the UI thread with callbacks back on it, and the message badge
 * follows the home view model's order list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Newtonsoft.Json;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Shell.Views;
using Quabevo.Shell.Views.GenericViews;
using Quabevo.View;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Authority;
using Quabevo.View.Interface.Common;
using Quabevo.View.Interface.Contract;
using Quabevo.View.Interface.Customer;
using Quabevo.View.Interface.EnterpriseEdition;
using Quabevo.View.Interface.Home;
using Quabevo.View.Interface.Infrastructure;
using Quabevo.View.Interface.Infrastructure.DataBackupAndRecover;
using Quabevo.View.Interface.Infrastructure.ProjectManage;
using Quabevo.View.Interface.InquireBill;
using Quabevo.View.Interface.InquiryAndQuotation;
using Quabevo.View.Interface.Paymentrecord;
using Quabevo.View.Interface.Product;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.PurchaseRequisitionBill;
using Quabevo.View.Interface.QuoteBill;
using Quabevo.View.Interface.Receiver;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Interface.SaleOrderBill;
using Quabevo.View.Interface.Supplier;
using Quabevo.View.Interface.WarehouseBill;
using Quabevo.View.Home.ViewModels;
using Quabevo.View.Infrastructure.ViewModels.QuabevoTools;
using Quabevo.View.Infrastructure.Views.DataBackupAndRecover;

namespace Quabevo.Shell.ViewModels
{
    /// <summary>
    /// 主界面：顶部导航打开各模块容器，容器显示在 ActiveItem 中。
    /// </summary>
    public class ShellViewModel : Conductor<IScreenViewModel>.Collection.OneActive, IShellViewModel
    {
        /// <summary>续费/客服的 QQ 联系地址（与续费提示所用的相同）</summary>
        private const string CustomerServiceUrl = "http://wpa.qq.com/msgrd?v=3&uin=100000001&site=qq&menu=yes";

        /// <summary>
        /// Each setter below raises NotifyOfPropertyChange, so the bound view updates only when the
        /// property is set, not the backing field.
        /// </summary>
        private bool _isShowBlur;
        private bool _isLoading;
        private string _loadingMsg;
        private string _messagesCount;
        /// <summary>
        /// Starts true, so the bottom bar is shown until something sets IsShowBottom to false.
        /// </summary>
        private bool _isShowBottom = true;
        private IScreenViewModel _prodSelectChildViewModel;
        private bool _isProdSelectOpened;
        private string _loginStatus;
        private bool _isCompanyInfoFull;
        private bool _isSupplierManagerMenuOpened;
        private bool _isInfrastructureMenuOpened;
        private bool _isHelpMenuOpened;
        /// <summary>
        /// Set by the first InitMessagesCount call that finds a notifying home view model, so its
        /// PropertyChanged handler is attached only once however often InitMessagesCount runs.
        /// </summary>
        private bool _isWatchingHomeMessages;
        /// <summary>
        /// One readonly instance for the shell's whole life: LoadEvaluations clears and refills it
        /// in place, so the view's binding to EvaluationInfos never has to be re-pointed.
        /// </summary>
        private readonly BindableCollection<EvaluationInfo> _evaluationInfos = new BindableCollection<EvaluationInfo>();

        /// <summary>底部滚动显示的用户评价条数</summary>
        private const int EvaluationNum = 10;

        #region IViewModel

        /// <summary>
        /// GetView returns null until a Window view is attached, so SelfView can be null early on;
        /// the dialogs below pass it as Owner, and OpenApp returns early on null.
        /// </summary>
        public Window SelfView
        {
            get { return GetView() as Window; }
        }

        public IContainerManagerViewModel ContainerViewModel { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the conductor's own Items collection, not a copy, so changes made through it
        /// change the conducted screens.
        /// </summary>
        public IList<IScreenViewModel> ScreenViewModels
        {
            get { return Items; }
        }

        public object CurrentActiveItem
        {
            get { return ActiveItem; }
        }

        /// <summary>
        /// The containers read the shell's message panel from MainWindow.DataContext by this name.
        /// </summary>
        public PopUpPanelControl MessagePopUpPanel
        {
            // Any view that is not a ShellView, or no view yet, yields null, which
            // ShowMessageInPopUpPanel checks for.
            get
            {
                var view = GetView() as ShellView;
                return view == null ? null : view.MessagePopup;
            }
        }

        public bool IsShowBlur
        {
            get { return _isShowBlur; }
            set
            {
                _isShowBlur = value;
                NotifyOfPropertyChange(() => IsShowBlur);
            }
        }

        public string LoadingMsg
        {
            get { return _loadingMsg; }
            set
            {
                _loadingMsg = value;
                NotifyOfPropertyChange(() => LoadingMsg);
            }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyOfPropertyChange(() => IsLoading);
            }
        }

        public string MessagesCount
        {
            get { return _messagesCount; }
            set
            {
                _messagesCount = value;
                NotifyOfPropertyChange(() => MessagesCount);
            }
        }

        public bool IsShowBottom
        {
            get { return _isShowBottom; }
            set
            {
                _isShowBottom = value;
                NotifyOfPropertyChange(() => IsShowBottom);
            }
        }

        public IScreenViewModel ProdSelectChildViewModel
        {
            get { return _prodSelectChildViewModel; }
            set
            {
                _prodSelectChildViewModel = value;
                // The side panel is the screen's parent: its TryClose (Cancel, a quick-add form's save)
                // reaches DeactivateItem, which closes it and the panel.
                var child = value as IChild;
                // The parent is set only when none is set yet, so a screen already owned by
                // another conductor keeps that owner and its close goes there instead of to the
                // panel.
                if (child != null && child.Parent == null)
                    child.Parent = this;
                NotifyOfPropertyChange(() => ProdSelectChildViewModel);
            }
        }

        /// <summary>选择区域（ProdSelectChildViewModel）是否打开</summary>
        public bool IsProdSelectOpened
        {
            get { return _isProdSelectOpened; }
            set
            {
                _isProdSelectOpened = value;
                NotifyOfPropertyChange(() => IsProdSelectOpened);
            }
        }

        /// <summary>登录后的公司状态</summary>
        public string LoginStatus
        {
            get { return _loginStatus; }
            set
            {
                _loginStatus = value;
                NotifyOfPropertyChange(() => LoginStatus);
            }
        }

        public bool IsCompanyInfoFull
        {
            get { return _isCompanyInfoFull; }
            set
            {
                _isCompanyInfoFull = value;
                NotifyOfPropertyChange(() => IsCompanyInfoFull);
            }
        }

        public bool IsCloseForErrorReport { get; private set; }

        /// <summary>供应商菜单（SupplierManagerMenuPopup）是否打开</summary>
        public bool IsSupplierManagerMenuOpened
        {
            get { return _isSupplierManagerMenuOpened; }
            set
            {
                _isSupplierManagerMenuOpened = value;
                NotifyOfPropertyChange(() => IsSupplierManagerMenuOpened);
            }
        }

        /// <summary>基础资料与设置菜单（InfrastructureMenuPopup）是否打开</summary>
        public bool IsInfrastructureMenuOpened
        {
            get { return _isInfrastructureMenuOpened; }
            set
            {
                _isInfrastructureMenuOpened = value;
                NotifyOfPropertyChange(() => IsInfrastructureMenuOpened);
            }
        }

        /// <summary>帮助菜单（HelpMenuPopup）是否打开</summary>
        public bool IsHelpMenuOpened
        {
            get { return _isHelpMenuOpened; }
            set
            {
                _isHelpMenuOpened = value;
                NotifyOfPropertyChange(() => IsHelpMenuOpened);
            }
        }

        /// <summary>底部滚动显示的用户评价（EvaluationListView）</summary>
        public BindableCollection<EvaluationInfo> EvaluationInfos
        {
            get { return _evaluationInfos; }
        }

        #endregion

        #region Start

        /// <summary>
        /// Runs on a worker once the guy wire has completed: the saved login is tried first (its
        /// dialogs go to the UI thread by themselves); then the home page is shown and, without a
        /// login, the start login, whose closing ends the program.
        /// </summary>
        public void GuyWireCompleted()
        {
            LoadEvaluations();
            // The evaluations load on their own task, so a slow answer does not hold up this call;
            // AutoLogin then blocks this worker until the login attempt finishes.
            var isLogined = LoginHelper.AutoLogin(SelfView);
            // Everything that touches views runs on the UI thread, and the home container is shown
            // before the login dialog so the dialog opens over it.
            UIThread.Invoke(() =>
            {
                PART_HomeManager();
                IsLoading = false;
                // Reminds from the tray, while nobody is signed in, to sign in.
                LoginPopup.StartTimer();
                if (!isLogined)
                {
                    var loginViewModel = ClassFactory.GetInstance<ILoginViewModel>();
                    loginViewModel.ExitAppWhenClose = true;
                    ViewManager.ShowDialog(loginViewModel);
                }
            });
        }

        #endregion

        #region Navigation (ShellView.xaml)

        public void PART_HomeManager()
        {
            // Most PART_ methods only ask ViewManager for their module's container; the exceptions
            // below add a menu or build the container by hand.
            ViewManager.ShowContainer<IContainerHomeManagerViewModel>();
        }

        public void PART_Purchase()
        {
            ViewManager.ShowContainer<IContainerPurchaseOrderBillManagerViewModel>();
        }

        public void PART_Sale()
        {
            ViewManager.ShowContainer<IContainerSaleOrderBillManagerViewModel>();
        }

        public void PART_WarehouseBillManager()
        {
            ViewManager.ShowContainer<IContainerWarehouseBillManagerViewModel>();
        }

        public void PART_ProductManager()
        {
            ViewManager.ShowContainer<IContainerProductManagerViewModel>();
        }

        /// <summary>
        /// Besides the supplier container, opens the supplier menu with the purchase jobs that
        /// work with suppliers and customers.
        /// </summary>
        public void PART_SupplierManager()
        {
            ViewManager.ShowContainer<IContainerSupplierManagerViewModel>();
            // The container is shown first and the supplier menu popup then opens over it; each
            // item in that menu closes the popup again before opening its target.
            IsSupplierManagerMenuOpened = true;
        }

        public void PART_ReportManager()
        {
            ViewManager.ShowContainer<IContainerReportManagerViewModel>();
        }

        public void PART_ContactCustomerService()
        {
            QQGroupOperation();
        }

        /// <summary>
        /// The enterprise-edition functions: the enterprise container shows the enterprise web
        /// page, as the other web pages are shown in their containers.
        /// </summary>
        public void PART_OpenManufacturingView()
        {
            // The container is built by hand and activated in the shell first. The web screen is
            // then given that container and shown inside it, so it lives in the container rather
            // than directly in the shell.
            var container = ClassFactory.GetInstance<IContainerEnterpriseEditionManagerViewModel>();
            ShowScreenInMe(container);
            var webViewModel = ClassFactory.GetInstance<IEnterpriseEditionWebViewModel>();
            webViewModel.ContainerViewModel = container;
            // As baseMOpenPage: the page opens once the view has loaded; the enterprise address is the home page's.
            webViewModel.SetLoadedAction(() => webViewModel.webBrowser.Navigate("https://erp.vendor.example/home"));
            container.ShowScreenInMe(webViewModel);
        }

        #endregion

        #region Menus (SupplierManagerMenuPopup, InfrastructureMenuPopup, HelpMenuPopup)

        /// <summary>
        /// Each supplier-menu item sets IsSupplierManagerMenuOpened to false before opening its
        /// target, so the popup does not stay open over the module.
        /// </summary>
        public void OpenCustomerManager()
        {
            IsSupplierManagerMenuOpened = false;
            ViewManager.ShowContainer<IContainerCustomerManagerViewModel>();
        }

        public void OpenPurchaseRequisitionManager()
        {
            IsSupplierManagerMenuOpened = false;
            ViewManager.ShowContainer<IContainerPurchaseRequisitionBillManagerViewModel>();
        }

        public void OpenInquireBillManager()
        {
            IsSupplierManagerMenuOpened = false;
            ViewManager.ShowContainer<IContainerInquireBillManagerViewModel>();
        }

        /// <summary>The quote list lives in the inquiry container.</summary>
        public void OpenQuoteBillManager()
        {
            IsSupplierManagerMenuOpened = false;
            ViewManager.ShowScreen<IQuoteBillListManagerViewModel>();
        }

        public void OpenContractManager()
        {
            IsSupplierManagerMenuOpened = false;
            ViewManager.ShowContainer<IContainerContractManagerViewModel>();
        }

        /// <summary>收货与退货</summary>
        public void OpenReceiverBillManager()
        {
            IsSupplierManagerMenuOpened = false;
            ViewManager.ShowContainer<IContainerReceiverBillManagerViewModel>();
        }

        public void OpenPaymentrecordManager()
        {
            IsSupplierManagerMenuOpened = false;
            ViewManager.ShowContainer<IContainerPaymentrecordManagerViewModel>();
        }

        /// <summary>
        /// Closing the help menu first means at most one of these two popups is open once this one
        /// opens.
        /// </summary>
        public void OpenInfrastructureMenu()
        {
            IsHelpMenuOpened = false;
            IsInfrastructureMenuOpened = true;
        }

        public void OpenScheduleManager()
        {
            IsInfrastructureMenuOpened = false;
            // The settings items close the infrastructure popup, then open their target as a
            // dialog, except the ones using ShowScreen, which put the list in its module
            // container.
            ViewManager.ShowDialog<IScheduleListManagerWinViewModel>();
        }

        /// <summary>部门与员工</summary>
        public void OpenDepartmentManager()
        {
            IsInfrastructureMenuOpened = false;
            ViewManager.ShowDialog<IContainerDepartmentListManagerViewModel>();
        }

        public void OpenProjectManager()
        {
            IsInfrastructureMenuOpened = false;
            ViewManager.ShowDialog<IProjectListManagerViewModel>();
        }

        public void OpenDeliveryAddressManager()
        {
            IsInfrastructureMenuOpened = false;
            ViewManager.ShowDialog<IDeliveryAddressListManagerViewModel>();
        }

        public void OpenStoreRoomManager()
        {
            IsInfrastructureMenuOpened = false;
            ViewManager.ShowDialog<IStoreRoomInfoListManagerViewModel>();
        }

        public void OpenCustomPropManager()
        {
            IsInfrastructureMenuOpened = false;
            ViewManager.ShowDialog<ICustomPropListManagerViewModel>();
        }

        public void OpenCommonParamManager()
        {
            IsInfrastructureMenuOpened = false;
            ViewManager.ShowDialog<ICommonParamListManagerViewModel>();
        }

        public void OpenChildAccountManager()
        {
            IsInfrastructureMenuOpened = false;
            ViewManager.ShowDialog<IChildAccountListManagerViewModel>();
        }

        /// <summary>本公司信息</summary>
        public void OpenOurInfo()
        {
            IsInfrastructureMenuOpened = false;
            ViewManager.ShowDialog<IOurInfoDetailViewModel>();
        }

        public void OpenProdCombinationManager()
        {
            IsInfrastructureMenuOpened = false;
            ViewManager.ShowScreen<IProdCombinationInfoListManagerViewModel>();
        }

        /// <summary>库存查询: the stock list lives in the warehouse container.</summary>
        public void OpenWarehouseInfoManager()
        {
            IsInfrastructureMenuOpened = false;
            ViewManager.ShowScreen<IWarehouseInfoListManagerViewModel>();
        }

        public void OpenCustomSerialNumSetting()
        {
            IsInfrastructureMenuOpened = false;
            ViewManager.ShowDialog<ICustomSerialNumSettingViewModel>();
        }

        public void OpenProdPriceUpdateConfig()
        {
            IsInfrastructureMenuOpened = false;
            ViewManager.ShowDialog<IProdPriceUpdateConfigViewModel>();
        }

        public void OpenCheckWarehouseConfig()
        {
            IsInfrastructureMenuOpened = false;
            ViewManager.ShowDialog<ICheckWarehouseConfigViewModel>();
        }

        /// <summary>商品编号规则 (CustomProdNoConfigViewModel)</summary>
        public void OpenCustomProdNoConfig()
        {
            IsInfrastructureMenuOpened = false;
            ViewManager.ShowDialog<ICoding_RuleDetailViewModel>();
        }

        public void OpenPrintTemplateVip()
        {
            IsInfrastructureMenuOpened = false;
            ViewManager.ShowDialog<IPrintTemplateVipViewModel>();
        }

        public void OpenRequestQuoteIntervalSetting()
        {
            IsInfrastructureMenuOpened = false;
            ViewManager.ShowDialog<IRequestQuoteIntervalSettingViewModel>();
        }

        public void OpenApplicationSetting()
        {
            IsInfrastructureMenuOpened = false;
            ViewManager.ShowDialog<IApplicationSettingViewModel>();
        }

        public void OpenAutoBackupConfig()
        {
            IsInfrastructureMenuOpened = false;
            // The owner window is handed straight to AutoBackupConfigView rather than going
            // through ViewManager.
            AutoBackupConfigView.ShowConfig(SelfView);
        }

        /// <summary>数据恢复: the window picks its owner itself; the chosen backup is restored through ReStart.</summary>
        public void OpenDataBackupImport()
        {
            IsInfrastructureMenuOpened = false;
            QuabevoDataBackupImportView.ShowImport();
        }

        /// <summary>As OpenDownLoadCloudData: the backup record is fetched first, then the upload dialog opens.</summary>
        public void OpenUpLoadLocalData()
        {
            IsInfrastructureMenuOpened = false;
            var uploadViewModel = ClassFactory.GetInstance<IUpLoadLocalDataViewModel>();
            // Loading runs GetCloudBackupInfo on a worker with no message, and the dialog opens
            // only if it returns true. With no failure callback, a false or thrown result only
            // clears the busy indicator.
            Loading(null, () => uploadViewModel.GetCloudBackupInfo(), () => ViewManager.ShowDialog(uploadViewModel));
        }

        /// <summary>Like the cloud-backup balloon: the backup record is fetched first, then the restore dialog opens.</summary>
        public void OpenDownLoadCloudData()
        {
            IsInfrastructureMenuOpened = false;
            var downloadViewModel = ClassFactory.GetInstance<IDownLoadCloudDataViewModel>();
            // Same pattern as the upload: no message, no failure callback, and the dialog opens
            // only on true.
            Loading(null, () => downloadViewModel.GetCloudBackupInfo(), () => ViewManager.ShowDialog(downloadViewModel));
        }

        public void OpenProdABCCategoryCalc()
        {
            IsInfrastructureMenuOpened = false;
            // The two ABC items differ only in the string passed to ABCCategoryCalc; both open it
            // modal, owned by the main window.
            new ABCCategoryCalc("prod") { Owner = SelfView }.ShowDialog();
        }

        public void OpenSupplierABCCategoryCalc()
        {
            IsInfrastructureMenuOpened = false;
            new ABCCategoryCalc("supplier") { Owner = SelfView }.ShowDialog();
        }

        public void OpenOnlineHelp()
        {
            IsHelpMenuOpened = false;
            // The help items close the help popup and then open their window modally over the main
            // window.
            new OnlineHelpView { Owner = SelfView }.ShowDialog();
        }

        public void OpenWelcome()
        {
            IsHelpMenuOpened = false;
            new WelcomeWinView { Owner = SelfView }.ShowDialog();
        }

        public void CheckUpdate()
        {
            IsHelpMenuOpened = false;
            CheckUpdateInfoView.ShowDialog(SelfView);
        }

        public void OpenAbout()
        {
            IsHelpMenuOpened = false;
            new AboutView { Owner = SelfView }.ShowDialog();
        }

        /// <summary>意见反馈</summary>
        public void OpenFeedback()
        {
            IsHelpMenuOpened = false;
            var feedbackViewModel = ClassFactory.GetInstance<IFeedbackDetailViewModel>();
            // LoadNew gets a callback that does nothing, so nothing in the shell reacts to what
            // the feedback dialog passes back.
            feedbackViewModel.LoadNew(x => { });
            ViewManager.ShowDialog(feedbackViewModel);
        }

        /// <summary>消息条数: opens the message center on the home page (with the right the home 待办事项 button asks for).</summary>
        [Quabevo.Module.Bill.Base.Authority.Authority(Module = Quabevo.Module.Bill.Base.Authority.ModuleAuthority.BillInventoryReport)]
        public void OpenMessageCenter()
        {
            // The More tab is opened through OpenMessageCenterInHomeView, which brings the home
            // container forward first.
            OpenMessageCenterInHomeView(MessageCenterTab.More);
        }

        #endregion

        #region Bottom bar (btnNewEvaluation, btnCalculator, btnShare, EvaluationListView)

        /// <summary>评价: a new evaluation in its dialog.</summary>
        public void btnNewEvaluation()
        {
            var evaluationViewModel = ClassFactory.GetInstance<IEvaluationDetailViewModel>();
            // As with feedback, the no-op callback means the shell ignores what the evaluation
            // dialog passes back, and the bottom list is not reloaded here.
            evaluationViewModel.LoadNew<EvaluationInfo>(x => { });
            ViewManager.ShowDialog(evaluationViewModel);
        }

        /// <summary>计算器: the system calculator.</summary>
        public void btnCalculator()
        {
            // Given a bare file name, Process.Start lets Windows find calc.exe through its search
            // path; a failure to start it is not caught here.
            Process.Start("calc.exe");
        }

        public void btnShare()
        {
            ViewManager.ShowDialog<IShareDetailViewModel>();
        }

        /// <summary>
        /// Fills the evaluations the bottom bar scrolls through, from the service, off the UI
        /// thread; without an answer the list stays empty.
        /// </summary>
        private void LoadEvaluations()
        {
            Task.Factory.StartNew(() =>
            {
                // At most EvaluationNum (10) records are requested. A null answer returns before
                // the list is touched, so any earlier entries stay; an exception from the request
                // ends the task with the list unchanged as well.
                var data = QuabevoClientGetEvaluateRequestInfo.New(EvaluationNum).Request<List<QuabevoEvaluationInfo>>();
                if (data == null)
                    return;
                // The collection is bound to the view, so clearing and refilling it is done on the
                // UI thread, and each service record is turned into an EvaluationInfo by
                // ConvertBack.
                UIThread.Invoke(() =>
                {
                    EvaluationInfos.Clear();
                    EvaluationInfos.AddRange(data.Select(QuabevoEvaluationInfo.ConvertBack));
                });
            });
        }

        #endregion

        #region IShellViewModel

        public void ShowScreenInMe(IScreenViewModel screen)
        {
            // Through the OneActive conductor the screen becomes the single active item and the
            // one shown before it is deactivated.
            ActivateItem(screen);
        }

        /// <summary>The screen in the side panel closes the panel; the others are conducted as usual.</summary>
        public override void DeactivateItem(IScreenViewModel item, bool close)
        {
            // A screen shown in the side panel is handled here instead of by the conductor: it
            // deactivates itself, the panel is hidden only on a real close, and the early return
            // keeps the base from touching ActiveItem.
            if (item != null && item == ProdSelectChildViewModel)
            {
                item.TryDeactivate(close);
                if (close)
                    CloseSelectionContentControl();
                return;
            }
            base.DeactivateItem(item, close);
        }

        public void Loading(string msg = null)
        {
            // msg is stored as given, even null, and IsLoading is raised after it so the indicator
            // appears with its text already set.
            LoadingMsg = msg;
            IsLoading = true;
        }

        /// <summary>
        /// Runs func on a worker; actionCompleted runs on the UI thread when func returns true,
        /// actionNoCompleted when it returns false (with null) or throws (with the exception).
        /// </summary>
        public void Loading(string msg, Func<bool> func, Action actionCompleted = null, Action<Exception> actionNoCompleted = null)
        {
            Loading(msg);
            // func runs on a worker through WpfTask. IsLoading is cleared in finally before either
            // callback is queued, so the indicator goes away whether func returns or throws.
            WpfTask.FactoryStartNew(() =>
            {
                var result = false;
                Exception error = null;
                try
                {
                    result = func();
                }
                catch (Exception exception)
                {
                    error = exception;
                }
                finally
                {
                    IsLoading = false;
                    // Worked cases: func returns true, then actionCompleted runs; it returns
                    // false, then actionNoCompleted(null) runs; it throws, then result stays false
                    // and actionNoCompleted gets the exception. If the chosen callback is null,
                    // nothing runs and the exception goes no further.
                    if (result && actionCompleted != null)
                        UIThread.Invoke(actionCompleted);
                    else if (!result && actionNoCompleted != null)
                        UIThread.Invoke(() => actionNoCompleted(error));
                }
            });
        }

        /// <summary>
        /// The chosen backup file, if any, is put into the data folder first (AutoUpload.Local.Restore); then the
        /// program starts again (argument "1") and this process ends.
        /// </summary>
        public void ReStart(string autoImportPath = null)
        {
            // Restore runs outside the try, so if it throws, the exception leaves ReStart and the
            // program is neither restarted nor ended.
            if (!string.IsNullOrEmpty(autoImportPath))
            {
                AutoUpload.Local.Restore(autoImportPath, Path.Combine(UrlHelper.DocumentPath, "QuabevoData"));
            }
            try
            {
                // The entry assembly's path starts a second copy with the argument "1". A failure
                // to start it is swallowed, and the finally block still ends this process.
                Process.Start(System.Reflection.Assembly.GetEntryAssembly().Location, "1");
            }
            catch
            {
            }
            finally
            {
                ForceClose();
            }
        }

        public void ForceClose()
        {
            // Kill ends the process at once, so no window closing, OnDeactivate or other shutdown
            // handler runs after it.
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>把主窗口带到前面</summary>
        public void OpenApp()
        {
            // Show, then restore from minimized, then Activate: a hidden or minimized main window
            // becomes visible and normal before it is brought to the front.
            var window = SelfView;
            if (window == null)
                return;
            window.Show();
            if (window.WindowState == WindowState.Minimized)
                window.WindowState = WindowState.Normal;
            window.Activate();
        }

        public void OnlineInquiryTool()
        {
            ViewManager.ShowContainer<IContainerInquiryManagerViewModel>();
        }

        /// <summary>
        /// Opens the page inside the shell (TextAlertView sends only the program's own site here and
        /// opens other links in the browser).
        /// </summary>
        public void baseMOpenPage(string url)
        {
            var webViewModel = ClassFactory.GetInstance<ICommonWebViewModel>();
            // As in PART_OpenManufacturingView, the URL opens only once the view has loaded, and
            // the page becomes the shell's active item rather than living in a container.
            webViewModel.SetLoadedAction(() => webViewModel.webBrowser.Navigate(url));
            ShowScreenInMe(webViewModel as IScreenViewModel);
        }

        public object GetBView()
        {
            return GetView();
        }

        /// <summary>message 是语言键</summary>
        public void ShowMessageInPopUpPanel(string message)
        {
            // Before a ShellView is attached the panel is null and the message is dropped.
            var panel = MessagePopUpPanel;
            if (panel != null)
                panel.Show(message);
        }

        public void UpdateLoginStatus(string status)
        {
            LoginStatus = status;
        }

        public void UpdateLoginStatus(string strComStatus, bool isCompanyInfoFull)
        {
            LoginStatus = strComStatus;
            IsCompanyInfoFull = isCompanyInfoFull;
        }

        /// <summary>
        /// The message count is the home page's to-do count (orders near or past their delivery
        /// deadline); the home page loads it after login, so the count follows its changes.
        /// </summary>
        public void InitMessagesCount()
        {
            var home = ClassFactory.GetInstance<IHomeViewModel>();
            // The handler is attached once; later calls only recompute the count.
            if (!_isWatchingHomeMessages && home is INotifyPropertyChanged)
            {
                _isWatchingHomeMessages = true;
                ((INotifyPropertyChanged)home).PropertyChanged += (sender, e) =>
                {
                    // Only changes to OrderList or OrderDeliveryDeadlineCount recompute the badge;
                    // other home properties are ignored.
                    if (e.PropertyName == "OrderList" || e.PropertyName == "OrderDeliveryDeadlineCount")
                        ResetMessagesCount();
                };
            }
            // The count is also computed right away, so the badge is correct before the home view
            // model raises any change.
            ResetMessagesCount();
        }

        public void ResetMessagesCount()
        {
            var orderList = ClassFactory.GetInstance<IHomeViewModel>().OrderList;
            // A null order list counts as zero. For example, 3 orders give "3", and 0 orders give
            // an empty string, so no number is shown.
            var count = orderList == null ? 0 : orderList.Count;
            MessagesCount = count > 0 ? count.ToString() : string.Empty;
        }

        public void QQGroupOperation()
        {
            // Opens the customer-service contact address through HttpHelper.
            HttpHelper.OpenUrl(CustomerServiceUrl);
        }

        /// <summary>Nothing in this generation calls it.</summary>
        public void ShowRecommend(string supplierName, string supplierContacterName, string supplierContacterTelNo)
        {
        }

        public void OpenSelectionContentControl()
        {
            // This only flips IsProdSelectOpened; the content to show is set separately through
            // ProdSelectChildViewModel.
            IsProdSelectOpened = true;
        }

        public void CloseSelectionContentControl()
        {
            // DeactivateItem calls this when the side-panel screen closes.
            IsProdSelectOpened = false;
        }

        public void OpenMessageCenterInHomeView(string tabName)
        {
            // The home container is shown first, so the home page is active before the
            // message-center tab is opened on it.
            PART_HomeManager();
            ClassFactory.GetInstance<IHomeViewModel>().OpenMessageCenter(tabName);
        }

        #endregion

        /// <summary>
        /// 客户端版本信息（/client_version/lasted 的应答）
        /// </summary>
        public class ClientVersion
        {
            public string ClientInnerVersion { get; set; }

            /// <summary>
            /// Json.NET matches JSON names to properties ignoring case by default, so this
            /// lowercase property still binds a field named with different casing.
            /// </summary>
            public string versionComment { get; set; }

            /// <summary>Throws on text that is not a version record.</summary>
            public static ClientVersion Parse(string text)
            {
                // Fields missing from the text leave their properties null rather than failing the
                // parse.
                return JsonConvert.DeserializeObject<ClientVersion>(text);
            }
        }
    }
}
