using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Caliburn.Micro;
using Newtonsoft.Json;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Shell.Views;
using Quabevo.View;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Common;
using Quabevo.View.Interface.Home;
using Quabevo.View.Interface.InquiryAndQuotation;
using Quabevo.View.Interface.Product;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Interface.SaleOrderBill;
using Quabevo.View.Interface.Supplier;
using Quabevo.View.Interface.WarehouseBill;

namespace Quabevo.Shell.ViewModels
{
    /// <summary>
    /// 主界面：顶部导航打开各模块容器，容器显示在 ActiveItem 中。
    /// </summary>
    public class ShellViewModel : Conductor<IScreenViewModel>.Collection.OneActive, IShellViewModel
    {
        /// <summary>续费/客服的 QQ 联系地址（与续费提示所用的相同）</summary>
        private const string CustomerServiceUrl = "http://wpa.qq.com/msgrd?v=3&uin=100000001&site=qq&menu=yes";

        private bool _isShowBlur;
        private bool _isLoading;
        private string _loadingMsg;
        private string _messagesCount;
        private bool _isShowBottom = true;
        private IScreenViewModel _prodSelectChildViewModel;
        private bool _isProdSelectOpened;
        private string _loginStatus;
        private bool _isCompanyInfoFull;

        #region IViewModel

        public Window SelfView
        {
            get { return GetView() as Window; }
        }

        public IContainerManagerViewModel ContainerViewModel { get; set; }

        #endregion

        #region Properties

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

        #endregion

        #region Start

        /// <summary>
        /// Runs on a worker once the guy wire has completed: the saved login is tried first (its
        /// dialogs go to the UI thread by themselves); then the home page is shown and, without a
        /// login, the start login, whose closing ends the program.
        /// </summary>
        public void GuyWireCompleted()
        {
            var isLogined = LoginHelper.AutoLogin(SelfView);
            UIThread.Invoke(() =>
            {
                PART_HomeManager();
                IsLoading = false;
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

        public void PART_SupplierManager()
        {
            ViewManager.ShowContainer<IContainerSupplierManagerViewModel>();
        }

        public void PART_ReportManager()
        {
            ViewManager.ShowContainer<IContainerReportManagerViewModel>();
        }

        public void PART_ContactCustomerService()
        {
            QQGroupOperation();
        }

        #endregion

        #region IShellViewModel

        public void ShowScreenInMe(IScreenViewModel screen)
        {
            ActivateItem(screen);
        }

        public void Loading(string msg = null)
        {
            LoadingMsg = msg;
            IsLoading = true;
        }

        /// <summary>
        /// Runs func on a worker; actionCompleted runs on the UI thread when func returns true,
        /// actionNoCompleted receives the exception when it throws.
        /// </summary>
        public void Loading(string msg, Func<bool> func, Action actionCompleted = null, Action<Exception> actionNoCompleted = null)
        {
            Loading(msg);
            WpfTask.FactoryStartNew(() =>
            {
                var result = false;
                try
                {
                    result = func();
                }
                catch (Exception exception)
                {
                    if (actionNoCompleted != null)
                        UIThread.Invoke(() => actionNoCompleted(exception));
                }
                finally
                {
                    IsLoading = false;
                    if (result && actionCompleted != null)
                        UIThread.Invoke(actionCompleted);
                }
            });
        }

        /// <summary>
        /// The chosen backup file, if any, is put into the data folder first (AutoUpload.Local.Restore); then the
        /// program starts again (argument "1") and this process ends.
        /// </summary>
        public void ReStart(string autoImportPath = null)
        {
            if (!string.IsNullOrEmpty(autoImportPath))
            {
                AutoUpload.Local.Restore(autoImportPath, Path.Combine(UrlHelper.DocumentPath, "QuabevoData"));
            }
            try
            {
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
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>把主窗口带到前面</summary>
        public void OpenApp()
        {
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

        /// <summary>No part of this generation supplies a message count.</summary>
        public void InitMessagesCount()
        {
        }

        /// <summary>No part of this generation supplies a message count.</summary>
        public void ResetMessagesCount()
        {
        }

        public void QQGroupOperation()
        {
            HttpHelper.OpenUrl(CustomerServiceUrl);
        }

        /// <summary>Nothing in this generation calls it.</summary>
        public void ShowRecommend(string supplierName, string supplierContacterName, string supplierContacterTelNo)
        {
        }

        public void OpenSelectionContentControl()
        {
            IsProdSelectOpened = true;
        }

        public void CloseSelectionContentControl()
        {
            IsProdSelectOpened = false;
        }

        public void OpenMessageCenterInHomeView(string tabName)
        {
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

            public string versionComment { get; set; }

            /// <summary>Throws on text that is not a version record.</summary>
            public static ClientVersion Parse(string text)
            {
                return JsonConvert.DeserializeObject<ClientVersion>(text);
            }
        }
    }
}
