using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.PaymentrecordAggregate
{
    /// <summary>
    /// 供应商付款汇总表。
    /// </summary>
    public interface IPaymentrecordAggregateReportViewModel : IChartReportViewModel
    {
    }
}
