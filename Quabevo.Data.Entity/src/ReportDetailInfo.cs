/*
 * Shared product detail row, extended by PurchaseProdDetailInfo and SupplyProdDetailInfo. It adds
 * a supplier number, bill count, average price and total amount.
 */
using System;
using Quabevo.Core.Infrastructure;

namespace Quabevo.Data.Entity
{
    [Serializable]
    public class ReportDetailInfo: ProdReportInfo
    {
        public string SupplierNo { get; set; }
        /// <summary>
        /// 单据数
        /// </summary>
        public int BillCount { get; set; }
        /// <summary>
        /// The setter keeps full precision in _avgragePrice, and Round.AvgPrice runs on every read,
        /// so serialized output is rounded.
        /// </summary>
        public decimal AvgragePrice { set => _avgragePrice = value; get

                => Round.AvgPrice(_avgragePrice);
        }

        /// <summary>
        /// 总金额
        /// </summary>
        public decimal TotalAmount { get; set; }

        private decimal _avgragePrice;
    }
}
