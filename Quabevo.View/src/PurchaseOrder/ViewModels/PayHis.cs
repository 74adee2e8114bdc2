/*
 * Holds one payment record as a history row. The factory takes the source record and each shown
 * field as separate arguments and stores them unchanged, so the caller picks the values.
 */
using Quabevo.Data.Entity;
using System;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    public class PayHis
    {
        public PaymentrecordInfo PaymentrecordInfo { get; set; }
        public DateTime PaymentDate { get; set; }
        string billNo;
        public string BillNo { get { return billNo; } set { billNo = value; } }
        public decimal? PayMy { get; set; }
        public string OurContacterName { get; set; }
        public string Remarks { get; set; }
        bool? _isDemo;
        /// <summary>
        /// Reads back false when unset or set to null, so the row never reports a null flag.
        /// </summary>
        public bool? IsDemo { get { return _isDemo ?? false; } set { _isDemo = value; } }

        /// <summary>
        /// Unlike InvoiceHis.New, no member of paymentrecordInfo is read here, so a null record is
        /// accepted.
        /// </summary>
        public static PayHis New(PaymentrecordInfo paymentrecordInfo, DateTime paymentDate, string billNo, decimal? payMy, string ourContacterName, string remarks, bool? isDemo)
        {
            var ret = new PayHis
            {
                PaymentrecordInfo = paymentrecordInfo,
                PaymentDate = paymentDate,
                BillNo = billNo,
                PayMy = payMy,
                OurContacterName = ourContacterName,
                Remarks = remarks,
                IsDemo = isDemo
            };
            return ret;
        }

    }
}
