using System.Windows.Controls;

namespace Quabevo.View.Report.PurchaseProdPriceTrendAnalysis
{
    /// <summary>
    /// The report's view: its conditions bar and the report viewer, joined to PurchaseProdPriceTrendAnalysisActiveReportViewModel by name and Message.Attach.
    /// </summary>
    public partial class PurchaseProdPriceTrendAnalysisActiveReportView : UserControl
    {
        public PurchaseProdPriceTrendAnalysisActiveReportView()
        {
            InitializeComponent();
        }
    }
}
