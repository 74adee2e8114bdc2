using System.Windows.Controls;

namespace Quabevo.View.Report.RevenueAndExpenditureChart
{
    /// <summary>
    /// The report's view: its conditions bar and the report viewer, joined to RevenueAndExpenditureChartActiveReportViewModel by name and Message.Attach.
    /// </summary>
    public partial class RevenueAndExpenditureChartActiveReportView : UserControl
    {
        public RevenueAndExpenditureChartActiveReportView()
        {
            InitializeComponent();
        }
    }
}
