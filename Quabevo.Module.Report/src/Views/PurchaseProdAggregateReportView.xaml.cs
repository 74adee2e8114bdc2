/*
 * Code-behind for a WPF user control whose whole content is defined in XAML.
 */
namespace Quabevo.Module.Report.Views {
    /// <summary>
    /// PurchaseProdAggregateReportView
    /// </summary>
    public partial class PurchaseProdAggregateReportView : System.Windows.Controls.UserControl {
        public PurchaseProdAggregateReportView() {
            // Loads the markup and wires named fields; must run before using them.
            InitializeComponent();
        }
    }
}
