using System.Windows.Controls;

namespace Quabevo.View.Report.WarehouseAggregate_jpn
{
    /// <summary>
    /// The report's view: its conditions bar and the report viewer, joined to WarehouseAggregateActiveReportViewModel by name and Message.Attach.
    /// </summary>
    public partial class WarehouseAggregateActiveReportView : UserControl
    {
        public WarehouseAggregateActiveReportView()
        {
            InitializeComponent();
        }
    }
}
