using System;

namespace Quabevo.Data.Entity {
    /// <summary>
    /// 供应商OTD报表
    /// </summary>
    [Serializable]
    public class SupplierOtdInfo : BaseReportInfo {
        /// <summary>
        /// 订单次数
        /// </summary>
        public int OrderCount {
            get;
            set;
        }

        /// <summary>
        /// 按时交货订单次数
        /// </summary>
        public int OntimeCount {
            get;
            set;
        }

        /// <summary>
        /// OTD
        /// </summary>
        public decimal OtdValue {
            get;
            set;
        }

        /// <summary>
        /// OTD
        /// </summary>
        public string Otd {
            // Read-only, so JSON deserialization never sets it; it follows OtdValue.
            get {
                return (this.OtdValue) + "%";
            }
        }
    }

    /// <summary>
    /// 供应商退货率报表
    /// </summary>
    [Serializable]
    public class SupplierReturnRateInfo : BaseReportInfo {
        /// <summary>
        /// 收货量
        /// </summary>
        public double ReceiveQuantity {
            get;
            set;
        }

        /// <summary>
        /// 退货量
        /// </summary>
        public double ReturnQuantity {
            get;
            set;
        }

        /// <summary>
        /// 退货次数
        /// </summary>
        public int ReturnCount {
            get;
            set;
        }

        /// <summary>
        /// 退货率
        /// </summary>
        public decimal RateValue {
            get;
            set;
        }

        /// <summary>
        /// 退货率
        /// </summary>
        public string Rate {
            get {
                return (this.RateValue) + "%";
            }
        }
    }

    /// <summary>
    /// 采购物料达成率
    /// </summary>
    [Serializable]
    public class SupplyProdAggregateInfo : BaseReportInfo {
        /// <summary>
        /// 收货次数
        /// </summary>
        public int ReceiverBillCount {
            get;
            set;
        }

        /// <summary>
        /// 收货金额
        /// </summary>
        public decimal ReceiverBillAmount {
            get;
            set;
        }

        /// <summary>
        /// 退货次数
        /// </summary>
        public decimal ReturnBillCount {
            get;
            set;
        }

        /// <summary>
        /// 退货金额
        /// </summary>
        public decimal ReturnBillAmount {
            get;
            set;
        }

        /// <summary>
        /// 差额
        /// </summary>
        public decimal DiffAmount {
            get;
            set;
        }
    }
}
