using Quabevo.Domain.Infrastructure;

namespace Quabevo.Domain.Modules.ReportInfo
{
    /// <summary>
    /// 采购进货汇总统计的对象
    /// </summary>
    public class SupplyProdAggregateInfo : BaseReportInfo
    {
        /// <summary>
        /// 进货单总数
        /// </summary>
        public int ReceiverBillCount { get; set; }
        /// <summary>
        /// 进货单总金额
        /// </summary>
        public decimal ReceiverBillAmount { get; set; }
        /// <summary>
        /// 退货单总数
        /// </summary>
        public decimal ReturnBillCount { get; set; }
        /// <summary>
        /// 退货单总金额
        /// </summary>
        public decimal ReturnBillAmount { get; set; }
        /// <summary>
        /// 净额
        /// </summary>
        public decimal DiffAmount { get; set; }
    }
}
