/*
 * Contract for the purchase requisition aggregate report view model, which can hide its window.
 */
using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.RequisitionProdAggregate
{
    public interface IRequisitionProdAggregateActiveReportViewModel : IChartReportViewModel
    {
        void HideWindow();
    }
}
