using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.PurchaseProdDetail
{
    /// <summary>
    /// 物品收退货明细表。
    /// </summary>
    public interface IPurchaseProdDetailActiveReportViewModel : IChartReportViewModel
    {
    }
}
