using Quabevo.View.Interface.Report.ViewModels;

namespace Quabevo.View.Report.WarehouseAggregate_jpn
{
    /// <summary>
    /// View-model contract of this report (the shared chart report contract).
    /// </summary>
    public interface IWarehouseAggregateActiveReportViewModel : IChartReportViewModel
    {
    }
}
