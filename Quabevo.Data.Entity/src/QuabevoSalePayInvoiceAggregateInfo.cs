/*
 * Per-customer summary of sales payments and invoices, declared without a base class. Amounts are
 * decimals. The two remaining balances are recomputed on every read as OrderAmount minus what was
 * paid or invoiced, rounded through Round.Amount and never below zero. Amounts missing from the
 * JSON input default to 0.
 */
using System;
using Quabevo.Core.Infrastructure;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    [Serializable]
    public class QuabevoSalePayInvoiceAggregateInfo {
        #region 显示属性
        /// <summary>
        /// 客户名称
        /// </summary>
        public string CustomerName {
            get;
            set;
        }

        /// <summary>
        /// 客户属性1
        /// </summary>
        public string CustomerPropValue1 {
            get;
            set;
        }

        /// <summary>
        /// 客户属性2
        /// </summary>
        public string CustomerPropValue2 {
            get;
            set;
        }

        /// <summary>
        /// 客户属性3
        /// </summary>
        public string CustomerPropValue3 {
            get;
            set;
        }

        /// <summary>
        /// 客户属性4
        /// </summary>
        public string CustomerPropValue4 {
            get;
            set;
        }

        /// <summary>
        /// 客户属性5
        /// </summary>
        public string CustomerPropValue5 {
            get;
            set;
        }

        /// <summary>
        /// 销售金额
        /// </summary>
        [JsonProperty("saleAmount")]
        public decimal OrderAmount {
            get;
            set;
        }

        /// <summary>
        /// 已收款次数
        /// </summary>
        [JsonProperty("payCount")]
        public int PaymentCount {
            get;
            set;
        }

        /// <summary>
        /// 已收款金额
        /// </summary>
        [JsonProperty("payAmount")]
        public decimal PaymentAmount {
            get;
            set;
        }

        /// <summary>
        /// 未收款余额
        /// </summary>
        public decimal PaymentAmountRemain {
            get {
                // For example, OrderAmount 1000 and PaymentAmount 400 give 600, while
                // PaymentAmount 1200 gives -200, which the next line turns into 0.
                var remainAmount = Round.Amount(this.OrderAmount - this.PaymentAmount);
                return remainAmount <= 0 ? 0 : remainAmount;
            }
        }

        /// <summary>
        /// 已开票次数
        /// </summary>
        public int InvoiceCount {
            // InvoiceCount and InvoiceAmount have no JsonProperty, so their JSON keys are the
            // property names themselves.
            get;
            set;
        }

        /// <summary>
        /// 已开票金额
        /// </summary>
        public decimal InvoiceAmount {
            get;
            set;
        }

        /// <summary>
        /// 未开票余额
        /// </summary>
        public decimal InvoiceAmountRemain {
            get {
                // This applies the same rule as the payment balance, with the comparison written
                // the other way round. OrderAmount 500 with InvoiceAmount 300 gives 200, and any
                // result at or below zero reads as 0.
                var remainAmount = Round.Amount(this.OrderAmount - this.InvoiceAmount);
                return remainAmount > 0 ? remainAmount : 0;
            }
        }
        #endregion
    }
}
