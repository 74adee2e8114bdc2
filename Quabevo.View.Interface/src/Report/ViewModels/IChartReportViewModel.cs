/*
 * Declares a screen view model contract that sets a default condition and opens a report.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Report.ViewModels
{
    public interface IChartReportViewModel : IScreenViewModel
    {
        void SetDefaultCondition(object prodInfo);

        /// <summary>
        /// prodInfo defaults to null, so the report can be opened without one.
        /// </summary>
        void OpenReport(object prodInfo = null);

    }
}
