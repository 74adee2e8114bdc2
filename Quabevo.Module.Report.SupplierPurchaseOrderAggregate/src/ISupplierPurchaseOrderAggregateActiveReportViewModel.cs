using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.SupplierPurchaseOrderAggregate
{
    /// <summary>
    /// 供应商订购汇总表。
    /// </summary>
    public interface ISupplierPurchaseOrderAggregateActiveReportViewModel : IChartReportViewModel
    {
    }
}
