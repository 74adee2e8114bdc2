/*
 * Opens a purchase-help chat page and then closes the window. When the user is logged in, a token
 * is appended to the address, built from the login name, a fixed text twice and the member id.
 * Dragging with the left mouse button moves the window.
 */
namespace Quabevo.Shell.Views.GenericViews
{
    #region
    using System.Text;

    using Quabevo.Core.Common.SOACaller;
    using Quabevo.Data.Service;

    #endregion

    public partial class OnlineHelpView
    {
        public OnlineHelpView()
        {
            this.InitializeComponent();
        }

        public void CloseMe()
        {
            this.Close();
        }

        private string CreateGuideToken(string baseString)
        {
            var plaintextBytes = Encoding.UTF8.GetBytes(baseString);
            var md5 = SOACaller20.Create64Token(plaintextBytes);
            // Moves the first character of the token to the end, so "abcd" becomes "bcda"; a
            // string of length 0 or 1 comes back unchanged.
            return md5.Length <= 1 ? md5 : (md5.Substring(1) + md5[0]);
        }

        public void PurchaseHelp(string url)
        {
            // A null url falls back to the built-in chat address, but an empty string is used as
            // given.
            var purchaseUrl = url ?? "http://chat.example/chat?domain=quabevo&businessType=BUSINESS_TYPE_PLACEHOLDER&referrer=http%3A%2F%2Fclient.example";
            if (LoginStoring.IsLoginSuccess)
            {
                var signStr = string.Format(
                    "{0};{1};{2};{3}",
                    LoginStoring.LoginName,
                    "quabevo",
                    "quabevo",
                    LoginStoring.MemberId);

                HttpHelper.OpenUrl(string.Format("{0}&token={1}", purchaseUrl, this.CreateGuideToken(signStr)));
            }
            else
            {
                HttpHelper.OpenUrl(purchaseUrl);
            }

            this.Close();
        }

        private void View_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
