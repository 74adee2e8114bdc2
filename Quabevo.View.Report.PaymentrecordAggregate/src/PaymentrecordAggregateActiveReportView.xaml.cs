/*
 * Code-behind for the payment and invoice summary report view; its constructor does nothing.
 */
namespace Quabevo.View.Report.PaymentrecordAggregate
{
    /// <summary>
    /// PaymentrecordAggregateActiveReportView.xaml 的交互逻辑
    /// </summary>
    public partial class PaymentrecordAggregateActiveReportView
    {
        public PaymentrecordAggregateActiveReportView()
        {
        }
    }
}
