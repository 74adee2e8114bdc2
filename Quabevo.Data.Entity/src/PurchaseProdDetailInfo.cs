/*
 * Product detail row for purchase reports that adds receiving and return quantities, amounts and
 * average prices to the ReportDetailInfo fields. These averages are plain stored values; only the
 * inherited AvgragePrice is rounded on read.
 */
using System;
using Quabevo.Core.Infrastructure;

namespace Quabevo.Data.Entity
{
    [Serializable]
    public class PurchaseProdDetailInfo : ReportDetailInfo
    {
        #region 订单相关
        /// <summary>
        /// 收货数量
        /// </summary>
        public decimal ReceivedQuantity { get; set; }

        /// <summary>
        /// 收货金额
        /// </summary>
        public decimal ReceiverAmount { get; set; }

        /// <summary>
        /// 收货均价
        /// </summary>
        public decimal ReceiverAvgragePrice { get; set; }
        #endregion

        #region 退货相关
        /// <summary>
        /// Set by the caller; it is not derived from ReturnedAmount and ReturnedQuantity.
        /// </summary>
        public decimal ReturnedAvgragePrice
        {
            get;set;
        }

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
        #endregion
    }
}
