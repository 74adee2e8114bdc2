using System.Windows.Controls;

namespace Quabevo.View.Report.WarehouseProdJournalAccount
{
    /// <summary>
    /// The report's view: its conditions bar and the report viewer, joined to WarehouseProdJournalAccountActiveReportViewModel by name and Message.Attach.
    /// </summary>
    public partial class WarehouseProdJournalAccountActiveReportView : UserControl
    {
        public WarehouseProdJournalAccountActiveReportView()
        {
            InitializeComponent();
        }
    }
}
