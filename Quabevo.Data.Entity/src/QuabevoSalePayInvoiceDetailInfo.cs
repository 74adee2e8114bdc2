/*
 * One line of a sales payment and invoice detail listing, with no base class and no computed
 * values. JsonProperty maps most properties to payload keys such as "saleDate", "paymentAmount"
 * and "invoiceAmount". BillType, Amount and Remarks have no mapping and are matched by their own
 * names.
 */
using System;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    [Serializable]
    public class QuabevoSalePayInvoiceDetailInfo {
        #region 显示属性
        /// <summary>
        /// 销售日期
        /// </summary>
        [JsonProperty("saleDate")]
        public string BillDate {
            get;
            set;
        }

        /// <summary>
        /// 单据类别
        /// </summary>
        public string BillType {
            get; set;
        }

        /// <summary>
        /// 销售客户名称
        /// </summary>
        [JsonProperty("saleCustomer")]
        public string CustomerName {
            get;
            set;
        }

        /// <summary>
        /// 发票编号
        /// </summary>
        [JsonProperty("invoiceBillNo")]
        public string InvoiceCustomNo {
            get;
            set;
        }

        /// <summary>
        /// 本次开票金额
        /// </summary>
        public decimal Amount {
            get;
            set;
        }

        /// <summary>
        /// 实收金额
        /// </summary>
        [JsonProperty("paymentAmount")]
        public decimal? Amount1 {
            // Amount1 and Amount2 are nullable, so a line without a payment or invoice reads null
            // here. The non-nullable Amount and OrderAmount fall back to 0 when their keys are
            // absent.
            get;
            set;
        }

        /// <summary>
        /// 发票金额
        /// </summary>
        [JsonProperty("invoiceAmount")]
        public decimal? Amount2 {
            get;
            set;
        }
            
        /// <summary>
        /// 销售订单编号
        /// </summary>
        [JsonProperty("saleNo")]
        public string OrderCustomNo {
            get;
            set;
        }

        ///<summary>
        /// 订单金额
        /// </summary>
        [JsonProperty("saleAmount")]
        public decimal OrderAmount {
            // Read from "saleAmount", the same key the aggregate row uses for its OrderAmount.
            get;
            set;
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks {
            // Remarks is unmapped, so it is filled only from a key matching its own name, separate
            // from "paymentRemarks" and "invoiceRemarks".
            get;
            set;
        }

        /// <summary>
        /// 收款记录备注
        /// </summary>
        [JsonProperty("paymentRemarks")]
        public string PayRemarks {
            get;
            set;
        }

        /// <summary>
        /// 发票备注
        /// </summary>
        [JsonProperty("invoiceRemarks")]
        public string InvoiceRemarks {
            get;
            set;
        }
        #endregion
    }
}
