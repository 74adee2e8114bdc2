/*
 * Backs the invitation screen: it keeps a QrCodeHelper that fetches an invitation QR code, lets
 * the view refresh it or request a fresh one, and opens a tutorial page. GetQrCodeText aborts the
 * current helper and swaps in a new one, raising a property change so bindings follow the
 * replacement.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Home.Specific;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Home;

namespace Quabevo.View.Home.ViewModels
{
    public class InvitationCodeViewModel : ScreenViewModel, IInvitationCodeViewModel
    {
        /// <summary>
        /// 设置显示名称
        /// </summary>
        public override string DisplayName
        {
            get
            {
                // The getter always returns the localized text for this key, so a value stored
                // through the setter is not what bindings read back.
                return GetLanguageValue("InvitationActivity");
            }

            set
            {
                base.DisplayName = value;
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
        }

        /// <summary>
        /// Created eagerly so RefreshQrCode can run before GetQrCodeText has ever been called.
        /// </summary>
        private QrCodeHelper _qrCode = new QrCodeHelper();

        public QrCodeHelper QrCode
        {
            get { return _qrCode; }
            set
            {
                _qrCode = value;
                NotifyOfPropertyChange(() => QrCode);
            }
        }

        /// <summary>
        /// 重新刷新二维码
        /// </summary>
        public void RefreshQrCode()
        {
            ExexuteQrCode();
        }

        /// <summary>
        /// 执行二维码获取过程
        /// </summary>
        private void ExexuteQrCode()
        {
            // Works on whichever helper QrCode currently holds, so after GetQrCodeText it
            // refreshes the newly created instance.
            QrCode.ExexuteAds();
        }

        /// <summary>
        /// 实际二维码获取方法
        /// </summary>
        /// <returns></returns>
        public bool GetQrCodeText()
        {
            if (QrCode != null)
            {
                // Abort is called on the old helper before the property is pointed at a
                // replacement.
                QrCode.Abort();
            }
            // Assigning through the property raises NotifyOfPropertyChange, so bound views switch
            // to the new helper; the returned bool is GetAdsQrCodeText's own result.
            QrCode = new QrCodeHelper();
            return QrCode.GetAdsQrCodeText();
        }

        /// <summary>
        /// 打开教程
        /// </summary>
        /// <param name="sourceId">位置类型(iPad位于Menu=1,Android位于Me=0)</param>
        public void OpenSyncTip(int sourceId)
        {
            // sourceId is appended unchanged as a query-string value to the fixed tutorial
            // address.
            HttpHelper.OpenUrl("http://www.vendor-site.example/info/assistant-62523.htm?souce=" + sourceId);
        }

    }


}
