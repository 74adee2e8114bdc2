/*
 * A simple row object for one payment in a payment-history list, carrying the payment record,
 * date, bill number, amount, contact, remarks and a demo flag.
 */
using System;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.PurchaseOrder.ViewModels
{
    /// <summary>
    /// 本表用于显示查询出来 记录的付款金额,差异与折扣
    /// </summary>
    public class PayHis
    {
        public PaymentrecordInfo PaymentrecordInfo { get; set; }
        public DateTime PaymentDate { get; set; }
        public string BillNo { get; set; }
        public double? PayMy { get; set; }
        public string OurContacterName { get; set; }
        public string Remarks { get; set; }
        private bool? _isDemo;
        public bool? IsDemo
        {
            // A null backing value is replaced with false and stored on first read, so the getter
            // never returns null, even after null is assigned.
            get { return _isDemo ?? (_isDemo = false); }
            set { _isDemo = value; }

        }

        /// <summary>
        /// Factory that fills every property in one call. Passing null for isDemo still reads back
        /// as false.
        /// </summary>
        public static PayHis New(PaymentrecordInfo paymentrecordInfo, DateTime paymentDate, string billNo, double? payMy, string ourContacterName, string remarks, bool? isDemo)
        {
            var payHis = new PayHis() { PaymentrecordInfo = paymentrecordInfo, PaymentDate = paymentDate, BillNo = billNo, PayMy = payMy, OurContacterName = ourContacterName, Remarks = remarks, IsDemo = isDemo };
            return payHis;
        }


    }
}
