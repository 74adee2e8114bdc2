using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.SupplierPaymentRecordJournalAccount
{
    /// <summary>
    /// 供应商付款流水明细表。
    /// </summary>
    public interface ISupplierPaymentRecordJournalAccountActiveReportViewModel : IChartReportViewModel
    {
    }
}
