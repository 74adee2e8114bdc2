/*
 * WPF user control whose code-behind only loads the layout described in its XAML.
 */
namespace Quabevo.Module.Report.Views {
    /// <summary>
    /// PurchaseProdDetailReportView
    /// </summary>
    public partial class PurchaseProdDetailReportView : System.Windows.Controls.UserControl {
        public PurchaseProdDetailReportView() {
            // Generated by WPF from the XAML; creates and connects every declared element.
            InitializeComponent();
        }
    }
}
