/*
 * Row and response types for a purchase order tracking report. Each row gets the order total and
 * the amounts entered into stock, paid and invoiced from JSON. The stock-entry status is set from
 * the service's "state" flag. The payment and invoice statuses are worked out locally from what
 * remains of the order total. Each remaining amount is the order total minus the amount done,
 * passed through Round.Amount and floored at 0.
 */
using Quabevo.Core.Infrastructure;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    #region 采购跟踪
    public class QuabevoPurchaseOrderTraceInfoResponse : QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "data")]
        public IList<PurchaseOrderTraceInfo> Infos { get; set; }
    }

    [Serializable]
    public class PurchaseOrderTraceInfo : ReportFlowDetailInfo
    {
        [JsonProperty(PropertyName = "purchaseOrderDate")]
        public virtual string BillDate
        {
            get;
            set;
        }
        [JsonProperty(PropertyName = "projectName")]
        public string ProjectName
        {
            get;
            set;
        }
        [JsonProperty(PropertyName = "aggregateAmount")]
        public decimal OrderAmount { get; set; }
        /// <summary>
        /// This property is write-only: JSON "state" is read into it, but it is never serialized
        /// back. A value of exactly "1" sets EnterWareStatus to "已完成"; any other value, including
        /// null or "2", gives "未完成".
        /// </summary>
        [JsonProperty(PropertyName = "state")]
        public string Status
        {
            set
            {
                if (value == "1")
                {
                    EnterWareStatus = "已完成";
                }
                else
                {
                    EnterWareStatus = "未完成";
                }
            }
        }
        public string EnterWareStatus
        {
            get;
            set;
        }
        [JsonProperty(PropertyName = "enterAmount")]
        public decimal EnterWareAmount { get; set; }
        /// <summary>
        /// This returns 0 whenever Round.Amount of the difference is not above zero. So an
        /// over-entered order, say 100 ordered and 120 entered, yields 0 rather than a negative
        /// remainder.
        /// </summary>
        public decimal EnterWareAmountRemain {
            get
            {
                decimal returnValue = Round.Amount(OrderAmount - EnterWareAmount);
                if (returnValue > 0)
                {
                    return returnValue;
                }

                return 0;
            }
        }
        /// <summary>
        /// Reports "未完成" while any payment remains and "已完成" once PaymentAmountRemain is 0, so an
        /// overpaid order also counts as done.
        /// </summary>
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
        public decimal PaymentAmountRemain {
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
        /// Same rule as PaymentStatus, driven by InvoiceAmountRemain.
        /// </summary>
        public string InvoiceStatus {
            get
            {
                if (InvoiceAmountRemain > 0)
                { return "未完成"; }
                return "已完成";
            }
        }
        [JsonProperty(PropertyName = "invoiceAmount")]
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
        #region 供应商属性列
        [JsonProperty(PropertyName = "supplierPropValue1")]
        public string SupplierPropValue1 { get; set; }
        [JsonProperty(PropertyName = "supplierPropValue2")]
        public string SupplierPropValue2 { get; set; }
        [JsonProperty(PropertyName = "supplierPropValue3")]
        public string SupplierPropValue3 { get; set; }
        [JsonProperty(PropertyName = "supplierPropValue4")]
        public string SupplierPropValue4 { get; set; }
        [JsonProperty(PropertyName = "supplierPropValue5")]
        public string SupplierPropValue5 { get; set; }
        #endregion

    }
    #endregion
}
