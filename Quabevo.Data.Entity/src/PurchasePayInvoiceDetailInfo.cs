/*
 * Response and row types for a purchase payment-and-invoice report, in two shapes: detail rows per
 * order and aggregate rows per supplier. Detail rows carry the order number, date, supplier and
 * total, along with the payment and invoice amounts and their remarks, all from JSON. Aggregate
 * rows add payment and invoice counts and compute what is still unpaid and uninvoiced.
 */
using Quabevo.Core.Infrastructure;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class QuabevoPurchasePayInvoiceDetailInfoResponse : QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "data")]
        public IList<PurchasePayInvoiceDetailInfo> Infos { get; set; }
    }

    [Serializable]
    public class PurchasePayInvoiceDetailInfo
    {
        [JsonProperty(PropertyName = "orderDate")]
        public string BillDate { get; set; }
        /// <summary>
        /// BillType, Amount and Remarks carry no attribute and bind by their own names.
        /// </summary>
        public string BillType { get; set; }
        [JsonProperty(PropertyName = "orderSupplier")]
        public string SupplierName { get; set; }
        [JsonProperty(PropertyName = "invoiceBillNo")]
        public string InvoiceCustomNo { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// These amounts are nullable so that a row with no payment amount can be told apart from
        /// one paid 0. This one is JSON "paymentAmount"; Amount2 below is "invoiceAmount".
        /// </summary>
        [JsonProperty(PropertyName = "paymentAmount")]
        public decimal? Amount1
        {
            get;
            set;
        }
        [JsonProperty(PropertyName = "invoiceAmount")]
        public decimal? Amount2
        {
            get;
            set;
        }
        [JsonProperty(PropertyName = "orderNo")]
        public string OrderCustomNo { get; set; }
        [JsonProperty(PropertyName = "orderAmount")]
        public decimal OrderAmount { get; set; }
        public string Remarks { get; set; }
        [JsonProperty(PropertyName = "paymentRemarks")]
        public string PayRemarks { get; set; }
        [JsonProperty(PropertyName = "invoiceRemarks")]
        public string InvoiceRemarks { get; set; }
    }
    
    public class QuabevoPurchasePayInvoiceAggregateInfoResponse : QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "data")]
        public IList<PurchasePayInvoiceAggregateInfo> Infos { get; set; }
    }

    [Serializable]
    public class PurchasePayInvoiceAggregateInfo
    {
        /// <summary>
        /// Apart from OrderAmount, which is read from "purchaseAmount", the supplier fields, counts
        /// and amounts here bind by their own property names.
        /// </summary>
        public string SupplierName { get; set; }
        public string SupplierPropValue1 { get; set; }
        public string SupplierPropValue2 { get; set; }
        public string SupplierPropValue3 { get; set; }
        public string SupplierPropValue4 { get; set; }
        public string SupplierPropValue5 { get; set; }
        [JsonProperty(PropertyName = "purchaseAmount")]
        public decimal OrderAmount { get; set; }
        public int PaymentCount
        {
            get;set;
        }
        public decimal PaymentAmount { get; set; }
        /// <summary>
        /// This is the order total minus the paid amount, through Round.Amount, floored at 0. For
        /// example, 500 ordered and 200 paid gives Round.Amount(300), while 600 paid gives 0.
        /// </summary>
        public decimal PaymentAmountRemain
        {
            get
            {
                decimal returnValue = Round.Amount(OrderAmount - PaymentAmount);
                if (returnValue > 0)
                {
                    return returnValue;
                }

                return 0;
            }
        }
        public int InvoiceCount
        {
            get; set;
        }
        public decimal InvoiceAmount { get; set; }
        /// <summary>
        /// Invoices get the same floor at 0. Both remainders start from the same OrderAmount, so
        /// one can be 0 while the other is not.
        /// </summary>
        public decimal InvoiceAmountRemain
        {
            get
            {
                decimal returnValue = Round.Amount(OrderAmount - InvoiceAmount);
                if (returnValue > 0)
                {
                    return returnValue;
                }

                return 0;
            }
        }
    }
}
