/*
 * Code-behind for a WPF user control that contributes nothing beyond loading its XAML-declared
 * content.
 */
namespace Quabevo.Module.Report.Views {
    /// <summary>
    /// SupplierPurchaseOrderAggregateReportView
    /// </summary>
    public partial class SupplierPurchaseOrderAggregateReportView : System.Windows.Controls.UserControl {
        public SupplierPurchaseOrderAggregateReportView() {
            // Builds the element tree from the XAML; code touching elements must follow it.
            InitializeComponent();
        }
    }
}
