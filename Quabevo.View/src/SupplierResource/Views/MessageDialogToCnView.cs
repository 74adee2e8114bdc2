/*
 * Shows the subscription success message as an information dialog with a single OK button, owned
 * by the window given to the constructor, and returns the dialog's result.
 */
namespace Quabevo.View.SupplierResource.Views
{
    using System.Windows;
    using Quabevo.Special.Theme.Views;

    /// <summary>
    /// 订阅提交成功的提示
    /// </summary>
    public class MessageDialogToCnView
    {
        private readonly Window _owner;

        public MessageDialogToCnView(Window owner)
        {
            _owner = owner;
        }

        public MessageDialogResult ShowDialog()
        {
            return MessageDialogView.ShowDialog(_owner, "提交成功！", MessageDialogButton.OK, MessageDialogImage.Information);
        }
    }
}
