using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.ProductPurchaseOrderAggregate
{
    /// <summary>
    /// 物品订购汇总表。
    /// </summary>
    public interface IProductPurchaseOrderAggregateActiveReportViewModel : IChartReportViewModel
    {
    }
}
