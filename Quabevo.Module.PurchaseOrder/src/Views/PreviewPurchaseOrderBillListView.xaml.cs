namespace Quabevo.Module.PurchaseOrder.Views
{
    using System.Windows;

    /// <summary>
    /// PreviewPurchaseOrderBillListView.xaml 的交互逻辑
    /// </summary>
    public partial class PreviewPurchaseOrderBillListView : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewPurchaseOrderBillListView" /> class.
        /// </summary>
        public PreviewPurchaseOrderBillListView()
        {
            // The XAML holds only an empty grid, so this window has no named elements.
            this.InitializeComponent();
        }
    }
}
