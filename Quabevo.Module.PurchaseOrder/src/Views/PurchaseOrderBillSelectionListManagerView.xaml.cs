namespace Quabevo.Module.PurchaseOrder.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// PurchaseOrderBillSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class PurchaseOrderBillSelectionListManagerView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PurchaseOrderBillSelectionListManagerView" /> class.
        /// </summary>
        public PurchaseOrderBillSelectionListManagerView()
        {
            // The XAML holds a single search box docked at the top.
            this.InitializeComponent();
        }
    }
}
