/*
 * Declares the view-model contract for the supplier returned-detail report, adding HideWindow to
 * the chart-report contract.
 */
using Quabevo.View.Interface.Report.ViewModels;

namespace Quabevo.View.Report.SupplierReturnedDetail
{
    /// <summary>
    /// ISupplierReturnedDetailActiveReportViewModel
    /// </summary>
    public interface ISupplierReturnedDetailActiveReportViewModel : IChartReportViewModel
    {
        void HideWindow();
    }
}
