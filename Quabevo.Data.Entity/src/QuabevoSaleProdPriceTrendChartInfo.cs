/*
 * One point of a sales price trend chart: a product name, a decimal unit price and a sale date
 * string, with no JSON mapping or logic.
 */
namespace Quabevo.Data.Entity {
    public class QuabevoSaleProdPriceTrendChartInfo {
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
        /// 销售日期
        /// </summary>
        public string SaleOrderDate {
            get;
            set;
        }
    }
}
