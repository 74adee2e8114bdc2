/*
 * Report view model contract that adds HideWindow to the chart report interface.
 */
using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.ProjectProdDetail
{
    public interface IProjectProdDetailActiveReportViewModel : IChartReportViewModel
    {
        void HideWindow();
    }
}
