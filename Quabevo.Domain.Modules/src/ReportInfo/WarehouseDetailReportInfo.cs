/*
 * Warehouse detail report row extending the summary row with entry and exit counts and quantities,
 * current stock and entry cost. It declares its own NowQuantity rather than inheriting the account
 * report's.
 */
namespace Quabevo.Domain.Modules.ReportInfo
{
    using System;

    public class WarehouseDetailReportInfo : ReportSummaryInfo
    {
        private decimal? _enterAvgragePrice;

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
        /// 当前库存情况
        /// </summary>
        public decimal NowQuantity { get; set; }

        /// <summary>
        /// 入库平均成本
        ///  </summary>
        public decimal? EnterAvgragePrice
        {
            get
            {
                // A stored entry average of 4.12345 reads back as 4.123, and null stays null
                // instead of becoming 0.
                return this._enterAvgragePrice.HasValue ? Math.Round(_enterAvgragePrice.Value, 3) : (decimal?)null;
            }

            set
            {
                this._enterAvgragePrice = value;
            }
        }

        /// <summary>
        /// 入库金额
        /// </summary>
        public decimal? EnterAmount { get; set; }

    }
}
