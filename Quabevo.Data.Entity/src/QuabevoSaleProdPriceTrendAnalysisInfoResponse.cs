/*
 * Response for sales price trend analysis carrying three independent lists: detail rows from
 * "data", the product list from "prodNames" and chart points from "prodPrices". Each list stays
 * null when its key is missing.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Core.Infrastructure;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    public class QuabevoSaleProdPriceTrendAnalysisInfoResponse : QuabevoResponseInfoBase {
        [JsonProperty("data")]
        public IList<QuabevoSaleProdPriceTrendAnalysisInfo> Infos {
            get;
            set;
        }

        /// <summary>
        /// 物料名称列表
        /// </summary>
        [JsonProperty("prodNames")]
        public List<ProdReportInfo> ProdNames {
            get;
            set;
        }

        /// <summary>
        /// 物料价格【销售/采购】趋势图表
        /// </summary>
        [JsonProperty("prodPrices")]
        public List<QuabevoSaleProdPriceTrendChartInfo> ProdPrices {
            get;
            set;
        }
    }
}
