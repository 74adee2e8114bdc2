/*
 * Backs the "recommend to a friend" screen. OnInitialize fills Content with localized
 * recommendation text, and each share action sends that text to a different target. OpenQQZone and
 * OpenWeibo put the percent-encoded Content and image addresses from AppSetting into a share-page
 * URL and open it. OpenWechat opens a popup on the view, and Copy_Click copies Content and reports
 * through MessagePopUpPanel. Members that need the view look it up on each call.
 */
using System;
using System.Windows;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.View.Interface.Home;
using Quabevo.View.Home.Views;
namespace Quabevo.View.Home.ViewModels
{
    public class ShareDetailViewModel : ScreenViewModel, IShareDetailViewModel
    {
        /// <summary>
        /// The getter always returns the localized "RecommendToFriend" text and the setter discards
        /// any assigned value.
        /// </summary>
        public override string DisplayName
        {
            get { return GetLanguageValue("RecommendToFriend"); }
            set
            {
            }
        }

        private string _content;

        public string Content
        {
            get { return _content; }
            set
            {
                _content = value;
                NotifyOfPropertyChange(() => Content);
            }
        }

        /// <summary>
        /// Resolves the popup from the current view on every read; with no ShareDetailView attached
        /// it returns a newly created control, so callers never get null.
        /// </summary>
        public override PopUpPanelControl MessagePopUpPanel
        {
            get
            {
                var view = GetView() as ShareDetailView;
                return view == null ? new PopUpPanelControl() : view.MessagePopup;
            }
            protected set { base.MessagePopUpPanel = value; }
        }

        protected override void OnInitialize()
        {
            Content = GetLanguageValue("RecommendDownload");
        }

        public void OpenQQZone()
        {
            try
            {
                //qq空间分享
                var imgAddress = AppSetting.LoadData().QQZonePic1;
                // Only pictures 2 to 4 are checked, and each non-empty one gets a "|" prefix: Pic1
                // "a", Pic2 empty and Pic3 "c" give pics "a|c". Pic1 is used as it is.
                var imgAddress2 = string.Empty;
                if (!string.IsNullOrEmpty(AppSetting.LoadData().QQZonePic2))
                {
                    imgAddress2 = "|" + AppSetting.LoadData().QQZonePic2;
                }
                var imgAddress3 = string.Empty;
                if (!string.IsNullOrEmpty(AppSetting.LoadData().QQZonePic3))
                {
                    imgAddress3 = "|" + AppSetting.LoadData().QQZonePic3;
                }
                var imgAddress4 = string.Empty;
                if (!string.IsNullOrEmpty(AppSetting.LoadData().QQZonePic4))
                {
                    imgAddress4 = "|" + AppSetting.LoadData().QQZonePic4;
                }
                // Content is percent-encoded so reserved characters such as '&' stay inside the
                // summary parameter.
                var sharePageUrl =
                    string.Format(
                        "http://sns.qzone.qq.com/cgi-bin/qzshare/cgi_qzshare_onekey?url=http://www.vendor.example/download/?source%3D100&title=管理软件就选示例软件！&summary={0}&pics={1}{2}{3}{4}&desc=",
                        Uri.EscapeDataString(Content), imgAddress, imgAddress2, imgAddress3, imgAddress4);
                // Any exception raised here, including while loading settings, is caught and the
                // method returns.
                System.Diagnostics.Process.Start(sharePageUrl);
            }
            catch (Exception)
            {
            }
        }

        public void OpenWeibo()
        {
            try
            {
                //新浪微博分享
                var imgAddress = AppSetting.LoadData().WeiboPic;
                var sharePageUrl =
                    string.Format(
                        "http://v.t.sina.com.cn/share/share.php?appkey=&pic={0}&url=http://www.vendor.example/download/?source%3D100&source=Quabevo&title={1}",
                        imgAddress, Uri.EscapeDataString(Content));
                System.Diagnostics.Process.Start(sharePageUrl);
            }
            catch (Exception)
            {
            }
        }
        public void OpenWechat()
        {
            var view = GetView() as ShareDetailView;
            // When no ShareDetailView is attached, nothing opens.
            if (view != null)
            {
                view.WechatPopUp.IsOpen = true;
            }
        }

        public void Copy_Click()
        {
            BehaviorLogAttribute.Write("分享界面-复制到聊天工具");

            // A null or empty Content still replaces the clipboard with an empty string, and the
            // success message shows either way.
            if (!string.IsNullOrEmpty(Content))
            {
                Clipboard.SetDataObject(Content);
            }
            else
            {
                Clipboard.SetDataObject("");
            }
            MessagePopUpPanel.Show("CopySuccessfully");
        }
    }
}
