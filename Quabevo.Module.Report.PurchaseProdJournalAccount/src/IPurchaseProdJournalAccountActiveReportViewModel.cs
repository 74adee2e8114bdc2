using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.PurchaseProdJournalAccount
{
    /// <summary>
    /// 物品收退货流水明细表。
    /// </summary>
    public interface IPurchaseProdJournalAccountActiveReportViewModel : IChartReportViewModel
    {
    }
}
