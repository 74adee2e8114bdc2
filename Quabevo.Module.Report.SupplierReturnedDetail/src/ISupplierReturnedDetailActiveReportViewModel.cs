/*
 * Extends the chart report view-model contract with a HideWindow call for this report.
 */
namespace Quabevo.Module.Report.SupplierReturnedDetail
{
    using Quabevo.Module.Interface.Report.ViewModels;

    /// <summary>
    /// 供应商退货明细表
    /// </summary>
    public interface ISupplierReturnedDetailActiveReportViewModel: IChartReportViewModel
    {
        void HideWindow();
    }
}
