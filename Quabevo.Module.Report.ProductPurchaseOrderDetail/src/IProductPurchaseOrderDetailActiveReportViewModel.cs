using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.ProductPurchaseOrderDetail
{
    /// <summary>
    /// 物品订购明细表。
    /// </summary>
    public interface IProductPurchaseOrderDetailActiveReportViewModel : IChartReportViewModel
    {
    }
}
