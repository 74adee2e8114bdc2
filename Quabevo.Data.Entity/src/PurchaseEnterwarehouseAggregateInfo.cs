/*
 * Purchase receipt aggregate row that adds received quantity, project, remarks, product attributes
 * and purchase-order attributes to the shared flow-detail row. DiffQuantity is derived on each
 * read from the inherited Quantity and EnterQuantity. Several properties take their JSON key from
 * JsonProperty, and the rest are matched by their own names.
 */
using System;
using Quabevo.Core.Infrastructure;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    [Serializable]
    public class PurchaseEnterwarehouseAggregateInfo : ReportFlowDetailInfo {
        /// <summary>
        /// 采购订单日期
        /// </summary>
        [JsonProperty("purchaseOrderDate")]
        public virtual string BillDate {
            // Declared virtual without override, this BillDate hides the inherited one. A read
            // through a base-class reference sees the base member, not the value mapped from
            // "purchaseOrderDate".
            get;
            set;
        }

        /// <summary>
        /// 已收货数量
        /// </summary>
        public double? EnterQuantity {
            get;
            set;
        }

        /// <summary>
        /// 差异数量
        /// </summary>
        public double? DiffQuantity {
            get {
                // With no ordered quantity no difference can be computed, so the result is null,
                // not zero.
                if (Quantity == null) {
                    return null;
                }
                // A missing EnterQuantity counts as nothing received. For example, Quantity 10 and
                // EnterQuantity 4 give 6, which is rounded through Round.Quantity.
                var quantity = Round.Quantity(Quantity.Value - (this.EnterQuantity ?? 0));
                // Over-receipt is reported as 0. For example, Quantity 10 with EnterQuantity 12
                // gives -2, which is returned as 0.
                return quantity < 0 ? 0 : quantity;
            }
        }

        /// <summary>
        /// 项目名称
        /// </summary>
        [JsonProperty("projectName")]
        public string ProjectName {
            get;
            set;
        }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty("remarks")]
        public string ProdRemarks {
            get;
            set;
        }

        /// <summary>
        /// 产品属性1
        /// </summary>
        public string ProdPropValue1 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性2
        /// </summary>
        public string ProdPropValue2 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性3
        /// </summary>
        public string ProdPropValue3 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性4
        /// </summary>
        public string ProdPropValue4 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性5
        /// </summary>
        public string ProdPropValue5 {
            get;
            set;
        }

        /// <summary>
        /// 采购订单属性1
        /// </summary>
        [JsonProperty("purchasePropertyValue1")]
        public string PurchasePropValue1 {
            get;
            set;
        }

        /// <summary>
        /// 采购订单属性2
        /// </summary>
        [JsonProperty("purchasePropertyValue2")]
        public string PurchasePropValue2 {
            get;
            set;
        }

        /// <summary>
        /// 采购订单属性3
        /// </summary>
        [JsonProperty("purchasePropertyValue3")]
        public string PurchasePropValue3 {
            get;
            set;
        }
    }
}
