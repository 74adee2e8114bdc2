/*
 * A modal window checks whether a newer client version is available. ShowDialog picks an owner,
 * shows the window and turns its result into Yes or No. When the window loads, it reads the
 * installed version and asks a service for the latest updater version. It then moves InfoStep from
 * 0 to 1, 2 or 3. Every property setter raises PropertyChanged so listeners can follow the
 * outcome.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Quabevo.Shell.ViewModels;
using Quabevo.Core.Common.Helpers;

using Quabevo.Core.WPF.Common.Threads;

using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Module.Home.Specific;

namespace Quabevo.Shell.Views
{
    /// <summary>
    /// 检查更新信息窗口
    /// </summary>
    public partial class CheckUpdateInfoView : Window, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        /// <summary>
        /// 变更通知 句柄
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the event to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        public CheckUpdateInfoView()
        {
            InitializeComponent();
        }

        public static Quabevo.Special.Theme.Views.MessageDialogResult ShowDialog(Window ownerWindow)
        {
            CheckUpdateInfoView dlg = new CheckUpdateInfoView();
            // The owner falls back from the given window, to the active application window, to the
            // main window; if all are null the dialog opens without an owner.
            ownerWindow = ownerWindow ??
                (Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ??
                Application.Current.MainWindow);

            if (ownerWindow != null)
            {
                dlg.Owner = ownerWindow;
            }

            // ShowDialog returns a nullable bool, and null counts as false, so anything but an
            // explicit true result maps to No.
            if (dlg.ShowDialog() ?? false)
            {
                return Quabevo.Special.Theme.Views.MessageDialogResult.Yes;
            }
            else
            {
                return Quabevo.Special.Theme.Views.MessageDialogResult.No;
            }
        }

        #region 状态变量
        private string _currentVersion;
        /// <summary>
        /// 当前版本
        /// </summary>
        public string CurrentVersion
        {
            get { return _currentVersion; }
            set
            {
                _currentVersion = value;
                this.OnPropertyChanged("CurrentVersion");
            }
        }

        private string _VersionInfo;
        /// <summary>
        /// 升级版本
        /// </summary>
        public string VersionInfo
        {
            get { return _VersionInfo; }
            set
            {
                _VersionInfo = value;
                this.OnPropertyChanged("VersionInfo");
            }
        }

        private int _InfoStep;
        /// <summary>
        /// 当前步骤   0 检查中  1 无需升级  2 有新版本需要升级  3 检查失败
        /// </summary>
        public int InfoStep
        {
            get { return _InfoStep; }
            set
            {
                _InfoStep = value;
                this.OnPropertyChanged("InfoStep");
            }
        }
        #endregion

        #region 控件初始化

        /// <summary>
        /// Returns true only when the service reply parses and yields a non-empty inner version.
        /// CurrentVersion is set before the try, so it is filled even when the check fails.
        /// </summary>
        private bool CheckVersionInfo()
        {
            CurrentVersion = AppVersionHelper.GetVersionInRegist();

            Quabevo.Shell.ViewModels.ShellViewModel.ClientVersion cinfo = null;
            try
            {
                // Any exception here, from the service call or from parsing, is swallowed by the
                // catch below and reported as false.
                cinfo = Quabevo.Shell.ViewModels.ShellViewModel.ClientVersion.Parse(SOAHelper.GetLastAutoUpdaterVersion(60000));
                VersionInfo =   cinfo.ClientInnerVersion;

                if (string.IsNullOrEmpty(VersionInfo))
                {
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region 事件方法
        
        private void UpdateInfoWindow_Loaded(object sender, RoutedEventArgs e)
        {
           // InfoStep is set to 0 first, then to exactly one of 1, 2 or 3, so listeners see the
           // checking state before the outcome.
           WpfTask.FactoryStartNew(() =>
            {
                this.InfoStep = 0;
                bool res = CheckVersionInfo();
                if (res)
                {
                    // A true result from CheckIsNewestVersion gives step 1 (no upgrade needed);
                    // false gives step 2.
                    if (AppVersionHelper.CheckIsNewestVersion(this.CurrentVersion, this.VersionInfo))
                    {
                        this.InfoStep = 1;
                    }
                    else
                    {
                        this.InfoStep = 2;
                    }
                }
                else
                {
                    this.InfoStep = 3;
                }
            });
        }
        public  void  OpenPage(string url ,bool  isVO)
        {
            // The url is passed through LoginStoring.CreateUrlWithLogon before opening; isVO is
            // not read.
            HttpHelper.OpenUrl(LoginStoring.CreateUrlWithLogon(url));
        }
        #endregion
    }
}
