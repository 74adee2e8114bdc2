/*
 * Code-behind for a WPF user control; its entire appearance and content live in XAML.
 */
namespace Quabevo.Module.Report.Views {
    /// <summary>
    /// PurchaseProdJournalAccountReportView
    /// </summary>
    public partial class PurchaseProdJournalAccountReportView : System.Windows.Controls.UserControl {
        public PurchaseProdJournalAccountReportView() {
            // Instantiates the XAML content; named elements cannot be used before this call.
            InitializeComponent();
        }
    }
}
