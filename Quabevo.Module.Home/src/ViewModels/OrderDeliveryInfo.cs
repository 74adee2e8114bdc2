/*
 * Holds one order row for display: bill and customer order numbers, the order date, a goods
 * summary and kind count, the status, the delivery deadline and the days past it. The static New
 * factory sets every property in one call, and IsDemo reads back null as false.
 */
using System;

namespace Quabevo.Module.Home.ViewModels
{
    public class OrderDeliveryInfo : IMessageCenterInfo
    {
        #region Properties...
        /// <summary>
        /// Stores the demo flag as given, including null; the IsDemo getter converts it on read.
        /// </summary>
        private bool? _isDemo;
        /// <summary>
        /// POID
        /// </summary>
        public string BillNo { get; set; }
        /// <summary>
        /// 客户订单号
        /// </summary>
        public string CustomBillNo { get; set; }
        /// <summary>
        /// 订单日期
        /// </summary>
        public DateTime PurchaseOrderDate { get; set; }
        /// <summary>
        /// 货物概要
        ///</summary>
        public string ProdAbstract { get; set; }
        /// <summary>
        /// 货物种类
        ///</summary>
        public int ProdInfoCont { get; set; }
        /// <summary>
        /// 订单状态
        /// </summary>
        public string ProdStatus { get; set; }
        /// <summary>
        /// 交货截止日期
        /// </summary>
        public DateTime DeliveryDeadlineDate { get; set; }
        /// <summary>
        /// 超过天数
        /// </summary>
        public int DaysOverDue { get; set; }
        /// <summary>
        /// 是否是演示单
        /// </summary>
        public bool? IsDemo
        {
            get
            {
                // Only an explicit true yields true; null and false both give false.
                return _isDemo == true;
            }
            set
            {
                _isDemo = value;
            }

        }
        #endregion

        #region branch logic...
        /// <summary>
        /// The argument named daysRemaining is stored in DaysOverDue, so callers pass the overdue
        /// day count in that position. prodInfoCont defaults to 0 when omitted.
        /// </summary>
        public static OrderDeliveryInfo New
            (string billNo, string customBillNo, DateTime purchaseOrderDate, string prodAbstract, string prodStatus,
            DateTime deliveryDeadlineDate, int daysRemaining, bool? isDemo, int prodInfoCont=0)
        {
            return new OrderDeliveryInfo
                        {
                            BillNo = billNo,
                            CustomBillNo = customBillNo,
                            PurchaseOrderDate = purchaseOrderDate,
                            ProdAbstract = prodAbstract,
                            ProdStatus = prodStatus,
                            DeliveryDeadlineDate = deliveryDeadlineDate,
                            DaysOverDue = daysRemaining,
                            IsDemo = isDemo,
                            ProdInfoCont= prodInfoCont
                        };
        }
        #endregion
    }
}
