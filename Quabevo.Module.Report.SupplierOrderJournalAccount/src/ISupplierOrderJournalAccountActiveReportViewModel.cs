using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.SupplierOrderJournalAccount
{
    /// <summary>
    /// 供应商订购流水明细表。
    /// </summary>
    public interface ISupplierOrderJournalAccountActiveReportViewModel : IChartReportViewModel
    {
    }
}
