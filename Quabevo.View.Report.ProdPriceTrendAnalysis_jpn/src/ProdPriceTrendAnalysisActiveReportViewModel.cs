namespace Quabevo.View.Report.ProdPriceTrendAnalysis_jpn
{
    /// <summary>
    /// The price-trend report of this build: 058's view model under the name ReportBuilder loads
    /// ("Quabevo.View.Report.ProdPriceTrendAnalysis_jpn.ProdPriceTrendAnalysisActiveReportViewModel"), shown by this build's view.
    /// </summary>
    public class ProdPriceTrendAnalysisActiveReportViewModel : ProdPriceTrendAnalysis.ProdPriceTrendAnalysisActiveReportViewModel
    {
        public ProdPriceTrendAnalysisActiveReportViewModel(object objects)
            : base(objects)
        {
        }
    }
}
