using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.SupplierPurchaseOrderDetail
{
    /// <summary>
    /// 供应商订购明细表。
    /// </summary>
    public interface ISupplierPurchaseOrderDetailActiveReportViewModel : IChartReportViewModel
    {
    }
}
