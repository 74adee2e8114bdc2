/*
 * WPF user control with empty code-behind; layout and content are declared entirely in XAML.
 */
namespace Quabevo.Module.Report.Views {
    /// <summary>
    /// SupplierPurchaseOrderDetailReportView
    /// </summary>
    public partial class SupplierPurchaseOrderDetailReportView : System.Windows.Controls.UserControl {
        public SupplierPurchaseOrderDetailReportView() {
            // Loads the paired markup; named elements are null until this call completes.
            InitializeComponent();
        }
    }
}
