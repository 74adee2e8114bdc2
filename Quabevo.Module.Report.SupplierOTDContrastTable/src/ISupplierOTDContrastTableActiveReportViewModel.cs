using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.SupplierOTDContrastTable
{
    /// <summary>
    /// 供应商供货准时率对比表。
    /// </summary>
    public interface ISupplierOTDContrastTableActiveReportViewModel : IChartReportViewModel
    {
    }
}
