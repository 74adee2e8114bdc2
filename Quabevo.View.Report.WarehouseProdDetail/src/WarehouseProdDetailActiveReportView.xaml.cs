using System.Windows.Controls;

namespace Quabevo.View.Report.WarehouseProdDetail
{
    /// <summary>
    /// The report's view: its conditions bar and the report viewer, joined to WarehouseProdDetailActiveReportViewModel by name and Message.Attach.
    /// </summary>
    public partial class WarehouseProdDetailActiveReportView : UserControl
    {
        public WarehouseProdDetailActiveReportView()
        {
            InitializeComponent();
        }
    }
}
