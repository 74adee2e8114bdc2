/*
 * WPF user control code-behind that adds no behaviour; its visual content is declared in markup.
 */
namespace Quabevo.Module.Report.Views {
    /// <summary>
    /// ProductPurchaseOrderDetailReportView
    /// </summary>
    public partial class ProductPurchaseOrderDetailReportView : System.Windows.Controls.UserControl {
        public ProductPurchaseOrderDetailReportView() {
            // Loads the paired XAML; any constructor code touching elements must come after.
            InitializeComponent();
        }
    }
}
