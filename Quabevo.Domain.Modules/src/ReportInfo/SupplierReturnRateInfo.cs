namespace Quabevo.Domain.Modules.ReportInfo
{
    using Quabevo.Domain.Infrastructure;
    /// <summary>
    /// 供货商返品率
    /// </summary>
    public class SupplierReturnRateInfo : BaseReportInfo
    {
        /// <summary>
        /// 入库数
        /// </summary>
        public double ReceiveQuantity { get; set; }

        /// <summary>
        /// 返品数
        /// </summary>
        public double ReturnQuantity { get; set; }

        /// <summary>
        /// 返品订单数
        /// </summary>
        public int ReturnCount { get; set; }

        /// <summary>
        /// 数值
        /// </summary>
        public decimal RateValue { get; set; }
        /// <summary>
        /// 返品率
        /// </summary>
        public string Rate { get { return RateValue + "%"; } }
    }
}
