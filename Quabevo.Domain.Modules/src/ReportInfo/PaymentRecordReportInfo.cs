using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Domain.Modules.ReportInfo
{
    /// <summary>
    /// Report row combining one payment with the related invoice and order amounts. A null amount
    /// means no value rather than zero.
    /// </summary>
    public class PaymentRecordReportInfo : ReportFlowDetailInfo
    {
        /// <summary>
        /// 我方联系人
        /// </summary>
        public string OurContacterName { get; set; }

        /// <summary>
        /// 付款金额
        /// </summary>
        public double? PaymentRecordAmount { get; set; }

        /// <summary>
        /// 我方发票金额
        /// </summary>
        public double? InvoiceAmount { get; set; }

        /// <summary>
        /// 我方订单金额
        /// </summary>
        public double? OrderAmount { get; set; }
    }
}
