namespace Quabevo.Special.Theme.Views
{
    /// <summary>
    /// Tells the user that the login was ended by the server (signed in elsewhere or expired);
    /// the caller logs out and asks for a new login after it.
    /// </summary>
    public static class TokenLogoutView
    {
        /// <summary>
        /// Modal warning over the active window.
        /// </summary>
        public static void Show()
        {
            MessageDialogView.ShowWarning(null, "您的账号已在其他地方登录或登录已失效，请重新登录。");
        }
    }
}
