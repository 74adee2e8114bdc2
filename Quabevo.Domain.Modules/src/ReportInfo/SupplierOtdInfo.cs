namespace Quabevo.Domain.Modules.ReportInfo
{
    using Quabevo.Domain.Infrastructure;
    /// <summary>
    /// 供货商准时交付率
    /// </summary>
    public class SupplierOtdInfo : BaseReportInfo
    {
        /// <summary>
        /// 总订单数
        /// </summary>
        public int OrderCount { get; set; }

        /// <summary>
        /// 正常完成总订单数
        /// </summary>
        public int OntimeCount { get; set; }
        /// <summary>
        /// Holds the rate already as a percentage, so 95.5 displays as "95.5%"; a fraction such as
        /// 0.955 would display as "0.955%".
        /// </summary>
        public decimal OtdValue { get; set; }
        /// <summary>
        /// 准时交付率
        /// </summary>
        public string Otd { get { return OtdValue + "%"; } }
    }
}
