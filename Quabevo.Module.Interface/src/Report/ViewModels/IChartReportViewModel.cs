/*
 * Report screen that can be opened for an object.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Report.ViewModels
{
    /// <summary>
    /// 带图表的报表。
    /// </summary>
    public interface IChartReportViewModel : IScreenViewModel
    {
        /// <summary>
        /// A null argument opens the screen without setting a new condition.
        /// </summary>
        void OpenReport(object prodInfo = null);
    }
}
