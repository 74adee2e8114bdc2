using System.Windows.Controls;

namespace Quabevo.View.Report.WarehouseProdJournal_jpn
{
    /// <summary>
    /// The report's view: its conditions bar and the report viewer, joined to WarehouseProdJournalActiveReportViewModel by name and Message.Attach.
    /// </summary>
    public partial class WarehouseProdJournalActiveReportView : UserControl
    {
        public WarehouseProdJournalActiveReportView()
        {
            InitializeComponent();
        }
    }
}
