/*
 * Shows a modal image advertisement whose picture opens a web link when left-clicked. Show asks
 * the home-ad request for the picture and link addresses and does nothing if anything fails. Show2
 * uses fixed addresses instead. Both build a fresh view, set its image, attach the click handler,
 * then block in ShowDialog until the window is closed.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Infrastructure.Extensions;

using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;

namespace Quabevo.View.Home.Views
{
    /// <summary>
    /// HomeAdView.xaml 的交互逻辑
    /// </summary>
    public partial class HomeAdView 
    {
        public HomeAdView()
        {
            InitializeComponent();
        }


        /// <summary>
        /// 显示广告2
        /// </summary>
        public static void Show2()
        {
            string picUrl = "http://download.vendor.example/soft/picture/001.jpg";
            string linkUrl = "https://erp.vendor.example";

            // Both addresses must be non-empty; otherwise no window is created.
            if (picUrl.IsNotNullOrEmpty() && linkUrl.IsNotNullOrEmpty())
            {
                HomeAdView adView = new HomeAdView();
                adView.img.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(picUrl));
                adView.img.MouseLeftButtonDown += (param0, param1) =>
                {
                    HttpHelper.OpenUrl(linkUrl);
                };
                adView.ShowDialog();
            } 
        }

        /// <summary>
        /// 显示广告
        /// </summary>
        public static void Show()
        {
            // Request, URI and display errors are all swallowed, so a failing ad never interrupts
            // the caller.
            try
            {
                QuabevoHomeAdResponse response = QuabevoHomeRequestInfo.GetAd();
                // The ad is used only when a response exists, reports success and carries an ad;
                // any other response leaves the method silent.
                if (response != null && response.ReturnCode == ResponseReturnCode.Success && response.Ad != null)
                {
                    QuabevoHomeAdResponse.HomeAd ad = response.Ad;
                    string picUrl = ad.PicUrl;
                    string linkUrl = ad.LinkUrl;
                    if (picUrl.IsNotNullOrEmpty() && linkUrl.IsNotNullOrEmpty())
                    {
                        HomeAdView adView = new HomeAdView();
                        adView.img.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(picUrl));
                        // The handler does not close the window, so every click opens the link
                        // again while the dialog stays up.
                        adView.img.MouseLeftButtonDown += (param0, param1) =>
                        {
                            HttpHelper.OpenUrl(linkUrl);
                        };
                        // ShowDialog blocks until the window closes, so Show returns only after
                        // the ad is dismissed.
                        adView.ShowDialog();
                    }
                }
            }
            catch
            {
                //ignore;
            }
        }
    }
}
