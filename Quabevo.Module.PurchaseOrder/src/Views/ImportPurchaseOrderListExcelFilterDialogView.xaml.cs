namespace Quabevo.Module.PurchaseOrder.Views
{
    using System.Windows;

    /// <summary>
    /// ImportPurchaseOrderListExcelFilterDialogView.xaml 的交互逻辑
    /// </summary>
    public partial class ImportPurchaseOrderListExcelFilterDialogView : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportPurchaseOrderListExcelFilterDialogView" /> class.
        /// </summary>
        public ImportPurchaseOrderListExcelFilterDialogView()
        {
            // The ActiveItem child window shares the grid with the file-path controls, so it draws
            // over them.
            this.InitializeComponent();
        }
    }
}
