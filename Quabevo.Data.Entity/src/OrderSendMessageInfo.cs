
/*
 * A bill that wraps another BillInfo passed to its constructor and carries a message type text.
 * OrderBillNo reads the wrapped bill's BillNo, or returns null when no bill was given.
 */
namespace Quabevo.Data.Entity
{
    public class OrderSendMessageInfo:BillInfo
    {
        /// <summary>
        /// 消息类型内容
        /// </summary>
        public string TypeContent { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderBillNo { get {

            if (OrderBillInfo != null)
            {
                return OrderBillInfo.BillNo;
            }
            return null;
        } }

        /// <summary>
        /// 订单信息
        /// </summary>
        public BillInfo OrderBillInfo { get; set; }

        public OrderSendMessageInfo(BillInfo orderBillInfo)
        {
            OrderBillInfo = orderBillInfo;
        }
    }
}
