using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.WarehouseProdAggregate
{
    /// <summary>
    /// 物品出入库汇总表。
    /// </summary>
    public interface IWarehouseProdAggregateActiveReportViewModel : IChartReportViewModel
    {
    }
}
