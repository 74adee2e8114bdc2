/*
 * WPF user control code-behind with no logic of its own; all content comes from its XAML.
 */
namespace Quabevo.Module.Report.Views {
    /// <summary>
    /// ProductPurchaseOrderAggregateReportView
    /// </summary>
    public partial class ProductPurchaseOrderAggregateReportView : System.Windows.Controls.UserControl {
        public ProductPurchaseOrderAggregateReportView() {
            // Builds the XAML-defined element tree; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
