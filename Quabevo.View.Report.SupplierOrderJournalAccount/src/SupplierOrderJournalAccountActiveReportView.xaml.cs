using System.Windows.Controls;

namespace Quabevo.View.Report.SupplierOrderJournalAccount
{
    /// <summary>
    /// The report's view: its conditions bar and the report viewer, joined to SupplierOrderJournalAccountActiveReportViewModel by name and Message.Attach.
    /// </summary>
    public partial class SupplierOrderJournalAccountActiveReportView : UserControl
    {
        public SupplierOrderJournalAccountActiveReportView()
        {
            InitializeComponent();
        }
    }
}
