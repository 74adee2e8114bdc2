/*
 * Update-check window that, when loaded, compares the installed version with the latest version
 * reported by a service and shows the outcome. The Loaded handler starts work through
 * WpfTask.FactoryStartNew. That work calls CheckVersionInfo to fill CurrentVersion, VersionInfo
 * and VersionComments, then sets InfoStep: 0 while checking, 1 when already newest, 2 when a newer
 * version exists, 3 when the lookup failed. Each property setter raises PropertyChanged so bound
 * controls follow these changes. The static ShowDialog opens the window modally and turns its
 * result into a MessageDialogResult.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Service;
using Quabevo.Special.Theme.Views;
using Caliburn.Micro;

namespace Quabevo.Shell.Views.GenericViews
{
    /// <summary>
    /// CheckUpdateInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class CheckUpdateInfoView : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Shows the message box.
        /// </summary>
        /// <param name="ownerWindow">the owner window.</param>
        /// <returns>The Test View result.</returns>
        public static MessageDialogResult ShowDialog(Window ownerWindow)
        {
            var testView = new CheckUpdateInfoView();

            // Owner fallback: the given window, else the application's first active window, else
            // MainWindow; if all are null the dialog opens without an owner.
            ownerWindow = ownerWindow ?? System.Windows.Application.Current.Windows.OfType<Window>().
                FirstOrDefault(w => w.IsActive) ?? Application.Current.MainWindow;

            if (ownerWindow != null)
            {
                testView.Owner = ownerWindow;
            }

            bool? result = testView.ShowDialog();
            // Only a DialogResult of true gives Yes; false or null, as when the window closes
            // without one being set, give No.
            return result != null && (bool)result ? MessageDialogResult.Yes : MessageDialogResult.No;
        }

        #region PublicProperty

        private string _currentVersion;
        /// <summary>
        /// Gets or sets the current version.
        /// </summary>
        public string CurrentVersion
        {
            get { return _currentVersion; }
            set
            {
                _currentVersion = value;
                OnPropertyChanged("CurrentVersion");
            }
        }

        private string _VersionInfo;
        /// <summary>
        /// Gets or sets the version info string.
        /// </summary>
        public string VersionInfo
        {
            get { return _VersionInfo; }
            set
            {
                _VersionInfo = value;
                OnPropertyChanged("VersionInfo");
            }
        }

        private string _versionComments;
        /// <summary>
        /// Gets or sets the version comments.
        /// </summary>
        public string VersionComments
        {
            get { return _versionComments; }
            set
            {
                _versionComments = value;
                OnPropertyChanged("VersionComments");
            }
        }

        private int _InfoStep;
        /// <summary>
        /// Gets or sets the status of the Updater.
        /// </summary>
        public int InfoStep
        {
            get { return _InfoStep; }
            set
            {
                _InfoStep = value;
                OnPropertyChanged("InfoStep");
            }
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Check the New Versin of the Window
        /// </summary>
        private bool CheckVersionInfo()
        {
            // Read before the try, so CurrentVersion is filled even when the remote lookup fails.
            CurrentVersion = Core.Common.Helpers.AppVersionHelper.GetVersionInRegist();
            ViewModels.ShellViewModel.ClientVersion clientVersion = null;
            try
            {
                // Asks the service for the latest client version, passing 60 * 1000 (60000) to
                // Request, and parses the reply. An exception from the request, from the parse, or
                // from reading a null result ends in the catch.
                clientVersion = ViewModels.ShellViewModel.ClientVersion.Parse(QuabevoSoaGetLastVersionRequestInfo.
                    QuabevoUpdaterExe().Request(60 * 1000));
                //存储版本号
                VersionInfo = clientVersion.ClientInnerVersion;
                //保存版本日志
                VersionComments = clientVersion.versionComment;
                // An empty or null version string counts as a failed check, so the caller shows
                // InfoStep 3 instead of comparing versions.
                if (string.IsNullOrEmpty(VersionInfo))
                {
                    return false;
                }
                return true;
            }

            catch
            {
                // Every exception is swallowed and reported as false, which the Loaded handler
                // maps to InfoStep 3.
                return false;
            }
        }
        #endregion

        private void UpdateInfoWindow_Loaded(object sender, RoutedEventArgs e)
        {
            WpfTask.FactoryStartNew(() =>
            {
                // Reset to 0 first so the window shows the checking state each time it loads.
                InfoStep = 0;
                var isValid = CheckVersionInfo();
                if (isValid)
                {
                    // Compares installed against remote version: if the helper reports
                    // CurrentVersion as the newest, InfoStep becomes 1, otherwise 2.
                    if (Core.Common.Helpers.AppVersionHelper.CheckIsNewestVersion(CurrentVersion, VersionInfo))
                    {
                        //last version
                        InfoStep = 1;
                    }
                    else
                    {
                        InfoStep = 2;
                    }
                }
                else
                {
                    //failed
                    InfoStep = 3;
                }
            });
        }

        public void OpenPage(string url, bool isVO)
        {
            Core.Common.SOACaller.HttpHelper.OpenUrl(LoginStoring.CreateUrlWithLogon(url));
        }

    }
}
