/*
 * Hosts a WPF WebBrowser whose page scripts can call into EnterpriseInteraction, and sends
 * navigation to a local offline page when wininet reports no internet connection. The browser is
 * hidden while a navigation to a recognised host is in progress and shown again when Navigated
 * fires. EnterpriseInteraction hands only absolute http or https addresses to HttpHelper.OpenUrl.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Common.Threads;
using System.Runtime.InteropServices;
using System.Windows.Navigation;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.View.EnterpriseEdition.Views
{
    /// <summary>
    /// EnterpriseEditionWebView.xaml
    /// </summary>
    public partial class EnterpriseEditionWebView : UserControl
    {
        #region Dll
        [DllImport("wininet.dll")]
        static extern bool InternetGetConnectedState(int Description, int ReservedValue);
        #endregion

        public EnterpriseEditionWebView()
        {
            InitializeComponent();
            InitWebBrower();//初始化web浏览器
        }

        private void InitWebBrower()
        {
            var jsInteraction = new EnterpriseInteraction(webBrowser);
            // Scripts in the loaded page reach the public methods of this object through
            // window.external, which needs the class to be ComVisible.
            webBrowser.ObjectForScripting = jsInteraction;
        }

        public static bool IsConnectInternet()
        {
            int i = 0;
            // Returns wininet's true/false answer about whether a connection exists; the flags it
            // can report are not read.
            return InternetGetConnectedState(i, 0);
        }

        private void webBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            webBrowser.Visibility = Visibility.Visible;
        }

        private void webBrowser_Navigating( object sender,  System.Windows.Navigation.NavigatingCancelEventArgs e )
        {
            // Only URIs whose host type is recognised hide the browser; webBrowser_Navigated makes
            // it visible again.
            if(e.Uri.HostNameType != UriHostNameType.Unknown)
            {
                webBrowser.Visibility = Visibility.Hidden;
            }
            Uri offServiceUrl = new Uri( UrlHelper.QuabevoInstallPath + "\\" + UrlHelper.OfflineURL,UriKind.RelativeOrAbsolute);
            // Comparing against the offline page keeps the redirect below from cancelling its own
            // navigation over and over.
            if(!IsConnectInternet()&&e.Uri != offServiceUrl )
            {
                e.Cancel = true;
                if(webBrowser != null)
                {
                    webBrowser.Navigate(offServiceUrl);
                }
            }
          
        }

        private void CommonWebView_OnLoaded( object sender, RoutedEventArgs e )
        {
        }
    }

    /// <summary>
    /// ComVisible lets the browser's script host call OpenUrl on instances of this class.
    /// </summary>
    [ComVisible(true)]
    public class EnterpriseInteraction
    {

        private WebBrowser webBrowser;

        public EnterpriseInteraction(WebBrowser _webBrowser)
        {
            this.webBrowser = _webBrowser;
        }

        public void OpenUrl(string strUrl)
        {
            Uri uri;
            if (!Uri.TryCreate(strUrl, UriKind.Absolute, out uri))
            {
                return;
            }
            // Any other scheme, such as file, is dropped without opening anything.
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                return;
            }
            HttpHelper.OpenUrl(uri.AbsoluteUri);
        }
    }
}
