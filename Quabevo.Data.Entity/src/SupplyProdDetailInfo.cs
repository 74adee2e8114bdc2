/*
 * Supply report product row that adds received and returned quantities and amounts and a receiving
 * average price to ReportDetailInfo. All of them are plain stored values.
 */
using System;
using Quabevo.Core.Infrastructure;

namespace Quabevo.Data.Entity
{
    [Serializable]
    public class SupplyProdDetailInfo : ReportDetailInfo
    {
        public decimal ReceivedQuantity { get; set; }
        public decimal ReceiverAmount { get; set; }

        public decimal ReceiverAvgragePrice { get; set; }

        public decimal ReturnedQuantity
        {
            get; set;
        }

        /// <summary>
        /// 退货金额
        /// </summary>
        public decimal ReturnedAmount
        {
            get; set;
        }
    }
}
