using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.WarehouseProdJournalAccount
{
    /// <summary>
    /// 物品出入库流水明细表。
    /// </summary>
    public interface IWarehouseProdJournalAccountActiveReportViewModel : IChartReportViewModel
    {
    }
}
