using System.Windows.Controls;

namespace Quabevo.View.PurchaseOrder.Views
{
    /// <summary>
    /// The order's SMS dialog, found by Caliburn.Micro for PurchaseSendMessageViewModel.
    /// </summary>
    public partial class PurchaseSendMessageView : UserControl
    {
        public PurchaseSendMessageView()
        {
            InitializeComponent();
        }
    }
}
