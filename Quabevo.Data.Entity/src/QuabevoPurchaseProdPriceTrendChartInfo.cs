/*
 * One point of a purchase price trend chart: a product name, a decimal unit price and an order
 * date kept as a string, with no JSON mapping or logic.
 */
namespace Quabevo.Data.Entity {
    public class QuabevoPurchaseProdPriceTrendChartInfo {
        /// <summary>
        /// 物料名称
        /// </summary>
        public string ProdName {
            get;
            set;
        }

        /// <summary>
        /// 物料价格
        /// </summary>
        public decimal UnitPrice {
            get;
            set;
        }

        /// <summary>
        /// 采购日期
        /// </summary>
        public string PurchaseOrderDate {
            get;
            set;
        }
    }
}
