/*
 * Contract for this report's view model: a chart report view model that can also hide its window.
 */
using Quabevo.View.Interface.Report.ViewModels;

namespace Quabevo.View.Report.ProductWareHouseAmoutDetail
{
    public interface IProductWareHouseAmoutDetailActiveReportViewModel : IChartReportViewModel
    {
        /// <summary>
        /// 隐藏窗体
        /// </summary>
        void HideWindow();
    }
}
