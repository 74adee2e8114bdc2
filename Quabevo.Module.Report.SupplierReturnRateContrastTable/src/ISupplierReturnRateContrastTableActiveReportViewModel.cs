using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.SupplierReturnRateContrastTable
{
    /// <summary>
    /// 供应商退货率对比表。
    /// </summary>
    public interface ISupplierReturnRateContrastTableActiveReportViewModel : IChartReportViewModel
    {
    }
}
