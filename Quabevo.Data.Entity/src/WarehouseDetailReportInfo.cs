using System;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 仓库单品收发存报表
    /// </summary>
    [Serializable]
    public class WarehouseDetailReportInfo : ReportSummaryInfo
    {
        /// <summary>
        /// 入库次数
        /// </summary>
        public int? EnterCount { get; set; }
        /// <summary>
        /// 出库次数
        /// </summary>
        public int? OutCount { get; set; }
        /// <summary>
        /// 入库数量
        /// </summary>
        public double? EnterQuantity { get; set; }
        /// <summary>
        /// 出库数量
        /// </summary>
        public double? OutQuantity { get; set; }
        /// <summary>
        /// 入库单价
        /// </summary>
        private decimal? _enterAvgragePrice;
        /// <summary>
        /// Only the getter rounds, to 3 decimal places; the backing field keeps the full value, so
        /// 12.34567 is stored as is but read back as 12.346.
        /// </summary>
        public decimal? EnterAvgragePrice { get { return _enterAvgragePrice == null ? (decimal?)null : Math.Round(_enterAvgragePrice.Value, 3); } set { _enterAvgragePrice = value; } }
        /// <summary>
        /// 出库金额
        /// </summary>
        public decimal? OutAmount { get; set; }
        /// <summary>
        /// 当前数量
        /// </summary>
        public decimal NowQuantity { get; set; }
        /// <summary>
        /// 汇总类,对应的单据类型（如：purchase）
        /// </summary>
        public string BillType { get; set; }
        /// <summary>
        /// 入库金额
        /// </summary>
        public decimal? EnterAmount { get; set; }
        /// <summary>
        /// 当前金额
        /// </summary>
        public decimal NowAmount { get; set; }
    }
}
