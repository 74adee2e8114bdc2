/*
 * Shows the added-to-supplier-library message as an OK-only information dialog, with an optional
 * owner window and no result returned.
 */
namespace Quabevo.View.SupplierResource.Views
{
    using System.Windows;
    using Quabevo.Special.Theme.Views;

    /// <summary>
    /// 网页上的供应商已添加到本地供应商库的提示
    /// </summary>
    public static class MessageDialogToSuppView
    {
        public static void ShowDialogEx(Window owner = null)
        {
            MessageDialogView.ShowDialog(owner, "已添加到供应商库。", MessageDialogButton.OK, MessageDialogImage.Information);
        }
    }
}
