/*
 * Payment record report row that extends the shared flow-detail row with a handler name, a bill
 * type and three nullable amounts. No property carries a JsonProperty name, so Newtonsoft.Json
 * matches each by its own name, and an amount missing from the input stays null rather than zero.
 */
using System;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    [Serializable]
    public class PaymentRecordReportInfo : ReportFlowDetailInfo {
        /// <summary>
        /// 销售经办人
        /// </summary>
        public string OurContacterName {
            get;
            set;
        }
            
        /// <summary>
        /// 收款记录金额
        /// </summary>
        public double? PaymentRecordAmount {
            get;
            set;
        }

        /// <summary>
        /// 发票金额
        /// </summary>
        public double? InvoiceAmount {
            get;
            set;
        }

        /// <summary>
        /// 订单金额
        /// </summary>
        public double? OrderAmount {
            get;
            set;
        }

        /// <summary>
        /// 单据类别
        /// </summary>
        public string BillType {
            get;
            set;
        }
    }
}
