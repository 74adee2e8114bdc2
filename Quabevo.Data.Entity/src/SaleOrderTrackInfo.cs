/*
 * Row and response types for a sale order tracking report, mirroring the purchase tracking row.
 * The order total and the shipped, paid and invoiced amounts come from JSON, and the shipping
 * status comes from the service's "state" flag. The payment and invoice statuses are worked out
 * from what remains. Each remaining amount is the order total minus the amount done, passed
 * through Round.Amount and floored at 0.
 */
using Quabevo.Core.Infrastructure;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    #region 销售跟踪
    public class QuabevoSaleOrderTraceInfoResponse : QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "data")]
        public IList<QuabevoSaleOrderTraceInfo> Infos { get; set; }
    }
    [Serializable]
    public class QuabevoSaleOrderTraceInfo : ReportFlowDetailInfo
    {
        /// <summary>
        /// Overrides the base BillDate so the date is read from "saleOrderDate".
        /// </summary>
        [JsonProperty(PropertyName = "saleOrderDate")]
        public override string BillDate
        {
            get;
            set;
        }
        public string ProjectName
        {
            get;
            set;
        }
        [JsonProperty(PropertyName = "aggregateAmount")]
        public decimal OrderAmount { get; set; }
        /// <summary>
        /// This property is write-only, so the flag itself is never serialized. A "state" of
        /// exactly "1" sets OutWareStatus to "已完成"; any other value, null included, gives "未完成".
        /// </summary>
        [JsonProperty(PropertyName = "state")]
        public string Status
        {
            set
            {
                if (value == "1")
                {
                    OutWareStatus = "已完成";
                }
                else
                {
                    OutWareStatus = "未完成";
                }
            }
        }
        public string OutWareStatus
        {
            get;
            set;
        }
        [JsonProperty(PropertyName = "outAmount")]
        public decimal OutWareAmount { get; set; }
        /// <summary>
        /// Shipping more than was ordered, for example 100 ordered and 130 shipped, gives 0 rather
        /// than a negative value.
        /// </summary>
        public decimal OutWareAmountRemain
        {
            get
            {
                decimal returnValue = Round.Amount(OrderAmount - OutWareAmount);
                if (returnValue > 0)
                {
                    return returnValue;
                }

                return 0;
            }
        }
        /// <summary>
        /// This is get-only, so "payState" is written on serialization but ignored when reading
        /// JSON. It reads "未完成" while anything is unpaid.
        /// </summary>
        [JsonProperty(PropertyName = "payState")]
        public string PaymentStatus
        {
            get
            {
                if (PaymentAmountRemain > 0)
                { return "未完成"; }
                return "已完成";
            }
        }
        [JsonProperty(PropertyName = "payAmount")]
        public decimal PaymentAmount { get; set; }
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
        /// <summary>
        /// Invoices follow the same pattern, serialized under "invoiceState".
        /// </summary>
        [JsonProperty(PropertyName = "invoiceState")]
        public string InvoiceStatus
        {
            get
            {
                if (InvoiceAmountRemain > 0)
                { return "未完成"; }
                return "已完成";
            }
        }
        /// <summary>
        /// There is no attribute here, so the invoiced amount binds by its own name.
        /// </summary>
        public decimal InvoiceAmount { get; set; }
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
        #region 客户属性列
        [JsonProperty(PropertyName = "customerPropValue1")]
        public string CustomerPropValue1 { get; set; }
        [JsonProperty(PropertyName = "customerPropValue2")]
        public string CustomerPropValue2 { get; set; }
        [JsonProperty(PropertyName = "customerPropValue3")]
        public string CustomerPropValue3 { get; set; }
        [JsonProperty(PropertyName = "customerPropValue4")]
        public string CustomerPropValue4 { get; set; }
        [JsonProperty(PropertyName = "customerPropValue5")]
        public string CustomerPropValue5 { get; set; }
        #endregion

    }
    #endregion
}
