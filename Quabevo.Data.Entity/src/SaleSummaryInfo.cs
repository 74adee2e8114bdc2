/*
 * Sale summary row whose BillCount, read from "prodCount", hides the BillCount of the base class.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    public class SaleSummaryInfo : ReportSummaryInfo {
        /// <summary>
        /// 单据类别数量
        /// </summary>
        [JsonProperty("prodCount")]
        public int BillCount {
            get;
            set;
        }
    }
}
