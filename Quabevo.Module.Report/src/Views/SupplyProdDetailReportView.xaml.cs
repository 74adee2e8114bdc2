/*
 * WPF user control code-behind that only loads the visual content declared in XAML.
 */
namespace Quabevo.Module.Report.Views {
    /// <summary>
    /// SupplyProdDetailReportView
    /// </summary>
    public partial class SupplyProdDetailReportView : System.Windows.Controls.UserControl {
        public SupplyProdDetailReportView() {
            // Builds the markup tree and assigns named fields before the control is used.
            InitializeComponent();
        }
    }
}
