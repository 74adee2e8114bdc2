namespace Quabevo.Special.Theme.Views
{
    /// <summary>
    /// Tells the user that the module has reached the limit of the current edition; the caller
    /// stops its action after it.
    /// </summary>
    public static class VipLimitView
    {
        /// <summary>
        /// Modal warning over the active window.
        /// </summary>
        public static void Show()
        {
            MessageDialogView.ShowWarning(null, "当前版本的使用数量已达上限，升级VIP后可继续使用。");
        }
    }
}
