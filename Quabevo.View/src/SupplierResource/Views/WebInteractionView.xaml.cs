/*
 * Hosts a WebBrowser page and connects it to the application. ToJSClass is registered as the
 * page's scripting object, so page script can ask for login parameters, save a supplier and its
 * contact locally, and go back to another module. On Loaded, the view hands the browser to its
 * WebInteractionViewModel and moves the view model's BackModuleName into the scripting object.
 * Navigating sends the browser to a local offline page when the network check fails and hides it
 * during a first load; Navigated shows it again, marks the view model loaded and updates its menu
 * focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Quabevo.View.SupplierResource.ViewModels;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.Infrastructure.Extensions;
using System.Runtime.InteropServices;
using Quabevo.View.Interface;
using Quabevo.Data.Entity;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.SupplierResource.Specific;
using Quabevo.Module.Supplier.Specific;
using Quabevo.Core.Container;
using Quabevo.View.Interface.Home;
using QuabevoRequestInfo = Quabevo.Data.Entity.QuabevoRequestInfo;
using JsonConvertHelper = Quabevo.Core.Common.SOACaller.JsonConvertHelper;

namespace Quabevo.View.SupplierResource.Views
{
    /// <summary>
    /// WebInteractionView.xaml 的交互逻辑
    /// </summary>
    public partial class WebInteractionView : UserControl
    {
        public bool IsWebbrowseReuqest = false;
        public WebInteractionView()
        {
            InitializeComponent();
            this.InitWebBrower();
        }

        private void InitWebBrower()
        {
            // The scripting object keeps the same browser instance that it is registered on.
            ToJSClass jsc=new ToJSClass(webBrowser);
            webBrowser.ObjectForScripting = jsc;
        }

      
        private void WebInteractionView_Loaded(object sender, RoutedEventArgs e)
        {
            // The back-module name is moved out of the view model, not copied, so a later Loaded
            // can't pass on the same value a second time.
            this.DataContext.SaftyInvoke<WebInteractionViewModel>(
                d=>
                {
                    d.webBrowser = this.webBrowser;
                    webBrowser.ObjectForScripting.SaftyInvoke<ToJSClass>(
                        tjsc =>
                        {
                            tjsc.BackModuleName = d.BackModuleName;
                            d.BackModuleName = null;
                        });
                    // The browser is there now, so the actions waiting for the page (their first navigation) run.
                    d.IsLoaded = true;
               
                   
                });
        }

        //页面加载完成后，接下来必定webBrowser_Navigated事件
        private void webBrowser_Navigated(object sender, NavigationEventArgs e)
        {
           
            // The shared load flag pairs with webBrowser_Navigating: the browser hidden there is
            // shown again here, and clearing the flag stops later navigations from hiding it.
            if (WebBrowserExtensions.load)
            {
                this.webBrowser.Visibility = Visibility.Visible;
                WebBrowserExtensions.load = false;
            }
            this.DataContext.SaftyInvoke<WebInteractionViewModel>(d1 => d1.IsLoaded = true);
            this.DataContext.SaftyInvoke<WebInteractionViewModel>(d =>
                {
                    d.adjustMenufocus(e.Uri);
                });
            webBrowser.Focus();
        }

        private void webBrowser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // The offline page itself always passes; otherwise the redirect below would cancel its
            // own navigation and loop.
            if (e.Uri.Equals(new Uri(UrlHelper.QuabevoInstallPath + "\\" + UrlHelper.OfflineURL, UriKind.RelativeOrAbsolute)))
            {
                return;
            }

            // When the network check fails, the requested page is cancelled and the local offline
            // page opens instead, built from the install path and OfflineURL.
            if (!ContainerSupplierResourceManagerViewModel.NetWorkCheck)
            {
                e.Cancel = true;

                if (webBrowser != null)
                {
                    webBrowser.Navigateex(
                        new Uri(
                            UrlHelper.QuabevoInstallPath + "\\" +
                            UrlHelper.OfflineURL, UriKind.RelativeOrAbsolute));
                }
            }
            else
            {
                // While the first load is pending, the browser stays collapsed until
                // webBrowser_Navigated makes it visible.
                if (WebBrowserExtensions.load)
                {
                    webBrowser.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F5)
            {
                //禁用 F5 刷新
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// The WPF WebBrowser accepts only a COM-visible object as ObjectForScripting, which is why
    /// this class carries the attribute; its public methods are what page script can call.
    /// </summary>
    [ComVisible(true)]
    public class ToJSClass
    {
        private WebBrowser webBrowser;

        public string BackModuleName
        {
            get; set;
        }

        public ToJSClass(WebBrowser _webBrowser)
        {
            webBrowser = _webBrowser;
        }
        /// <summary>
        /// Returns the URL parameters when the stored user info is still valid or a new login
        /// succeeds, and an empty string when the login dialog does not succeed.
        /// </summary>
        public string LoginUser()
        {
            //检查登录信息是否过期
            if (TradeHttpHelper.checkUserInfo() == false)
            {
                //展示登录页面
                if (ViewManager.ShowDialog<ILoginViewModel>().ToBool())
                {
                    return TradeHttpHelper.GetUrlParam();
                }
            }
            else
            {
                return TradeHttpHelper.GetUrlParam();
            }
            return "";
        }

        public void AddLocalSupplier(string suppStr)
        {
            if (string.IsNullOrEmpty(suppStr))
            {
                MessageBox.Show("该供应商在供应商库已存在，确定要覆盖供应商库里的全部信息？", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                return;
            }

            // The JSON must be a flat string map; comName, userName, telContryNo, comTel and
            // mobile are read by indexer, so a missing key throws and stops the save.
            Dictionary<string, string> collectSupp = JsonConvertHelper.DeserializeObject<Dictionary<string, string>>(suppStr);

            IList<SupplierInfo> localSuppInfs = new List<SupplierInfo>();
            QuabevoListSupplierResponse localSupps = QuabevoRequestInfo.QuabevoSupplierRequestInfo.GetAll();
            if (localSupps != null && localSupps.Infos != null)
            {
                localSuppInfs = localSupps.Infos;
            }

            // The match is on exact SupplierName equality with comName, and the first match wins;
            // cancelling the overwrite prompt returns before anything is saved.
            SupplierInfo existSupp = localSuppInfs.FirstOrDefault(x => x.SupplierName == collectSupp["comName"]);
            if (existSupp != null)
            {
                if (MessageBox.Show("该供应商在供应商库已存在，确定要覆盖供应商库里的全部信息？", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.Cancel)
                {
                    return;
                }
            }
            else
            {
                existSupp = SupplierInfo.New();
                existSupp.SupplierName = collectSupp["comName"];
            }
            // Existing contacts are kept and the new one is appended, so saving the same contact
            // twice adds it twice.
            if (existSupp.ContacterInfos == null)
            {
                existSupp.ContacterInfos = new List<ContacterInfo>();
            }
            ContacterInfo cttinf = new ContacterInfo();
            cttinf.ContacterName = collectSupp["userName"];
            // The phone is built as country-code, then office number, then mobile; for example
            // "1", "555" and "777" give "1-555,777".
            cttinf.TelNo = string.Format("{0}-{1},{2}", collectSupp["telContryNo"], collectSupp["comTel"], collectSupp["mobile"]);
            existSupp.ContacterInfos.Add(cttinf);
            // The supplier's main contact fields are overwritten by the new contact, and SaveNew
            // is used for both a new supplier and an existing one.
            existSupp.ContacterName = cttinf.ContacterName;
            existSupp.ContacterTelNo = cttinf.TelNo;
            existSupp.ContacterEmail = cttinf.Email;
            QuabevoRequestInfo.QuabevoSupplierRequestInfo.SaveNew(existSupp);

            //刷新供应商列表
            ClassFactory.GetInstance<INormalSupplierListManagerViewModel>().SaftyInvoke(x1 =>
            {
                x1.RetryLoadData();
            });
            MessageDialogToSuppView.ShowDialogEx();
        }

        /// <summary>
        /// Only "Prod" is handled: a null BackModuleName opens the product container, "Home" opens
        /// the home container, and any other name opens nothing but is still cleared; for other
        /// modules, nothing happens and BackModuleName is kept.
        /// </summary>
        public void GoBack(string strModule)
        {
            switch (strModule)
            {
                case "Prod":
                    {
                        if (BackModuleName == null)
                        {
                            ViewManager.ShowContainer<IContainerProductManagerViewModel>();
                        }
                        else if (BackModuleName == "Home")
                        {
                            ViewManager.ShowContainer<IContainerHomeManagerViewModel>();
                        }

                        BackModuleName = null;
                        break;
                    }
            }
        }
    }
}
