using System.Windows.Controls;

namespace Quabevo.View.Report.SupplyWarehouseAggregate
{
    /// <summary>
    /// The report's view: its conditions bar and the report viewer, joined to SupplyWarehouseAggregateActiveReportViewModel by name and Message.Attach.
    /// </summary>
    public partial class SupplyWarehouseAggregateActiveReportView : UserControl
    {
        public SupplyWarehouseAggregateActiveReportView()
        {
            InitializeComponent();
        }
    }
}
