/*
 * Report row adding a bill count and an average price that is stored at full precision but read
 * back rounded to three decimals, so 2.34567 reads as 2.346.
 */
namespace Quabevo.Domain.Modules.ReportInfo
{
    using System;

    using Quabevo.Domain.Infrastructure;

    public class ReportSummaryInfo : ProdReportInfo
    {
        private decimal _avgragePrice;

        /// <summary>
        /// 发生的单据笔数
        /// </summary>
        public int BillCount { get; set; }

        /// <summary>
        /// 平均单价
        /// </summary>
        public decimal AvgragePrice { get { return Math.Round(this._avgragePrice, 3); } set { this._avgragePrice = value; } }
    }
}
