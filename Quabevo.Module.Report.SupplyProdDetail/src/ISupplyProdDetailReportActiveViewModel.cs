using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.SupplyProdDetail
{
    /// <summary>
    /// 供应商供货明细表。
    /// </summary>
    public interface ISupplyProdDetailReportActiveViewModel : IChartReportViewModel
    {
    }
}
