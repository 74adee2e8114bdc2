using Quabevo.View.Interface.Report.ViewModels;

namespace Quabevo.View.Report.RevenueAndExpenditureChart
{
    /// <summary>
    /// View-model contract of this report (the shared chart report contract).
    /// </summary>
    public interface IRevenueAndExpenditureChartBasicActiveReportViewModel : IChartReportViewModel
    {
    }
}
