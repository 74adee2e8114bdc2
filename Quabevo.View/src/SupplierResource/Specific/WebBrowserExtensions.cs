/*
 * Adds Navigateex to WebBrowser, which passes the address straight to Navigate, and keeps one
 * process-wide static load flag shared by every browser.
 */
using System;
using System.Windows.Controls;

namespace Quabevo.View.SupplierResource.Specific
{
    /// <summary>
    /// 网页浏览器扩展
    /// </summary>
    public static class WebBrowserExtensions
    {
        /// <summary>
        /// 页面加载中：导航时先隐藏浏览器，导航完成后再显示
        /// </summary>
        public static bool load;

        /// <summary>
        /// 导航到指定地址
        /// </summary>
        public static void Navigateex(this WebBrowser webBrowser, Uri uri)
        {
            webBrowser.Navigate(uri);
        }
    }
}
