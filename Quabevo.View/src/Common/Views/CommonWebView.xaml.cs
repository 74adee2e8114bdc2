/*
 * A WPF user control whose browser is hidden while it navigates to a host and shown again once
 * navigation finishes. When wininet reports no connection, any navigation other than to the local
 * offline page is cancelled and sent there.
 */
using Quabevo.Core.Common.SOACaller;
using System;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Quabevo.View.Common.Views
{
    /// <summary>
    /// CommonWebView.xaml 的交互逻辑
    /// </summary>
    public partial class CommonWebView : UserControl
    {
        /// <summary>
        /// Native wininet call that reports whether the system sees an internet connection.
        /// </summary>
        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(int Description, int ReservedValue);

        public CommonWebView()
        {
            InitializeComponent();
        }

        public static bool IsConnectInternet()
        {
            int val = 0;
            return InternetGetConnectedState(val, 0);
        }

        private void webBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            webBrowser.Visibility = Visibility.Visible;
        }
        private void webBrowser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // A URI with a recognised DNS name or IP address hides the browser until Navigated
            // shows it again, while local paths leave it visible.
            if (e.Uri.HostNameType != UriHostNameType.Unknown)
            {
                webBrowser.Visibility = Visibility.Collapsed;
            }
            // The offline page is built from the install path and file name. Checking the target
            // against it lets the redirected navigation go through instead of being cancelled and
            // redirected again.
            var offline = new Uri(UrlHelper.QuabevoInstallPath + "\\" + UrlHelper.OfflineURL, UriKind.RelativeOrAbsolute);
            if (!IsConnectInternet() && e.Uri != offline)
            {                
                e.Cancel = true;
                if (webBrowser != null)
                {
                    webBrowser.Navigate(offline);
                }
            }
        }

        private void CommonWebView_OnLoaded(object sender, RoutedEventArgs e)
        {
           
        }
    }
}
