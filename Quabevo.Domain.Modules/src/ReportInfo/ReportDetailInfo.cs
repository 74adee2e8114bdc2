/*
 * Adds a supplier number, a bill count and an average unit price to a product report row.
 */
using System;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Domain.Modules.ReportInfo
{
    public class ReportDetailInfo : ProdReportInfo    
    {
        #region filed
        /// <summary>
        ///  平均单价
        /// </summary>
         private decimal _avgragePrice;
        #endregion

        #region property
        /// <summary>
        /// 供应商编号 
        /// </summary>
        public string SupplierNo { get; set; }

        /// <summary>
        /// 开单总数
        /// </summary>
        public int BillCount { get; set; }

        /// <summary>
        /// 平均单价
        /// </summary>
        public decimal AvgragePrice
        {
            set { _avgragePrice = value; }
            // The value is stored at full precision and rounded only when read, to three places
            // with Math.Round's default to-even rule. For example, 1.2345 reads as 1.234 and
            // 1.2355 as 1.236.
            get { return Math.Round(_avgragePrice, 3); }
        }
        #endregion 
    }
}
