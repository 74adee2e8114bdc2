using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.ProductOrderJournalAccount
{
    /// <summary>
    /// 物品订购流水明细表。
    /// </summary>
    public interface IProductOrderJournalAccountActiveReportViewModel : IChartReportViewModel
    {
    }
}
