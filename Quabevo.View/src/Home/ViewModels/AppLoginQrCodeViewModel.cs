/*
 * Screen that shows the QR-code login. Each activation or RefreshQrCode aborts the current
 * QrCodeHelper and starts a fresh one, so only the newest helper's success closes the screen. On
 * success the screen closes if still active, and a message is shown on the shell through the UI
 * thread.
 */
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Interface.Home;

using Quabevo.View.Home.Specific;
using Quabevo.Data.Entity.QuabevoInfo.LoginInfo;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.Container;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.View.Home.ViewModels
{
	public class AppLoginQrCodeViewModel : ScreenViewModel, IAppLoginQrCodeViewModel
	{
	    public override string DisplayName
	    {
	        // Always read from the language resource; the setter stores into the base, but this
	        // getter ignores that value.
	        get { return GetLanguageValue("AppLogin"); }
	        set
	        {
	            base.DisplayName = value;
	        }
	    }

        protected override void OnActivate()
        {
            base.OnActivate();
          
            ExexuteQrCode();
        }

		public QrCodeHelper QrCode
		{
			get { return _qrCode; }
			set
			{
				_qrCode = value;
				NotifyOfPropertyChange(() => QrCode);
			}
		}
        private QrCodeHelper _qrCode = new QrCodeHelper();

		public void RefreshQrCode()
		{
			ExexuteQrCode();
		}

		/// <summary>
		/// The old helper's task keeps running, but once Abort is set it stops after its blocking
		/// call without invoking AfterSannedSuccessful.
		/// </summary>
		private void ExexuteQrCode()
		{
            if (QrCode != null)
		    {
                QrCode.Abort();
		    }
            QrCode = new QrCodeHelper();
			QrCode.Exexute(AfterSannedSuccessful);
		}

        /// <summary>
        /// Runs on the helper's background task, so the shell call is marshalled with
        /// UIThread.Invoke.
        /// </summary>
        private void AfterSannedSuccessful(QuabevoProxyLoginInfoResult loginResult)
        {
            if(IsActive)
            {
                TryClose(true);
            }
            UIThread.Invoke(() =>
                                {
                                    ClassFactory.GetInstance<IShellViewModel>().ShowMessageInPopUpPanel("AppLoginSuccessfullyMsg");
                                });
        }

        /// <summary>
        /// sourceId is appended to a fixed help page address as a query value.
        /// </summary>
        public void OpenSyncTip(int sourceId)
        {
            HttpHelper.OpenUrl("http://www.quabevo.com/info/assistant-62523.htm?souce=" + sourceId);

        }
	}
}
