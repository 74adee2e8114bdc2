using System.Windows.Controls;

namespace Quabevo.View.Report.WarehouseProdAggregate
{
    /// <summary>
    /// The report's view: its conditions bar and the report viewer, joined to WarehouseProdAggregateActiveReportViewModel by name and Message.Attach.
    /// </summary>
    public partial class WarehouseProdAggregateActiveReportView : UserControl
    {
        public WarehouseProdAggregateActiveReportView()
        {
            InitializeComponent();
        }
    }
}
