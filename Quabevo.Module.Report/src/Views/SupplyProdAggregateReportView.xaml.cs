/*
 * Code-behind for a WPF user control whose content is entirely defined in XAML.
 */
namespace Quabevo.Module.Report.Views {
    /// <summary>
    /// SupplyProdAggregateReportView
    /// </summary>
    public partial class SupplyProdAggregateReportView : System.Windows.Controls.UserControl {
        public SupplyProdAggregateReportView() {
            // Creates the XAML-declared elements; any added setup belongs after this call.
            InitializeComponent();
        }
    }
}
