using System.Windows.Controls;

namespace Quabevo.View.Report.PurchaseAggregateByProdChart
{
    /// <summary>
    /// The report's view: its conditions bar and the report viewer, joined to PurchaseAggregateByProdChartActiveReportViewModel by name and Message.Attach.
    /// </summary>
    public partial class PurchaseAggregateByProdChartActiveReportView : UserControl
    {
        public PurchaseAggregateByProdChartActiveReportView()
        {
            InitializeComponent();
        }
    }
}
