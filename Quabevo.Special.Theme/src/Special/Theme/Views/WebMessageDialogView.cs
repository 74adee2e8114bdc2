namespace Quabevo.Special.Theme.Views
{
    using System.Windows;

    /// <summary>
    /// Tells the user that a bill entered on the web portal (web data) is edited there, not here;
    /// the caller then skips opening the edit screen.
    /// </summary>
    public static class WebMessageDialogView
    {
        /// <summary>
        /// Modal warning over the owner, or over the active window when none is given.
        /// </summary>
        public static void ShowDialogEx(Window owner = null)
        {
            MessageDialogView.ShowWarning(owner, "该单据为网页端数据，请在网页端修改。");
        }
    }
}
