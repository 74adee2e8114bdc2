/*
 * Declares a report view model contract that adds a way to hide the report screen to chart
 * reports.
 */
using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.ProductReturnedDetail
{
    public interface IProductReturnedDetailActiveReportViewModel : IChartReportViewModel
    {
        /// <summary>
        /// 隐藏报表界面
        /// </summary>
        void HideWindow();
    }
}
