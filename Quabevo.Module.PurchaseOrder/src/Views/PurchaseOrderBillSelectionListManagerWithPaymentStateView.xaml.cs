namespace Quabevo.Module.PurchaseOrder.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// PurchaseOrderBillSelectionListManagerWithPaymentStateView.xaml 的交互逻辑
    /// </summary>
    public partial class PurchaseOrderBillSelectionListManagerWithPaymentStateView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PurchaseOrderBillSelectionListManagerWithPaymentStateView" /> class.
        /// </summary>
        public PurchaseOrderBillSelectionListManagerWithPaymentStateView()
        {
            // The XAML puts a payment-state combo box beside the search box; Caliburn.Micro binds
            // both by name.
            this.InitializeComponent();
        }
    }
}
