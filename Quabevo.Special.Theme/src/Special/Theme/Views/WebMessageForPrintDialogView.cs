namespace Quabevo.Special.Theme.Views
{
    /// <summary>
    /// Tells the user that the print-template service (whose membership state could not be read)
    /// is opened and managed on the web portal; the caller stops printing after it.
    /// </summary>
    public static class WebMessageForPrintDialogView
    {
        /// <summary>
        /// Modal warning over the active window.
        /// </summary>
        public static void ShowDialogEx()
        {
            MessageDialogView.ShowWarning(null, "打印模板服务可在网页端开通和管理，地址：<a href=inventory.example>inventory.example</a>。");
        }
    }
}
