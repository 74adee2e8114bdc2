/*
 * Row of an aggregated outbound-use report. Newtonsoft.Json fills Quantity from "supplierCount"
 * and Percent from "percent", and matches the other properties by their own names.
 */
using System;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    [Serializable]
    public class FetchOutwareAggregateInfo : ReportFlowDetailInfo {
        /// <summary>
        /// 领用部门
        /// </summary>
        public string UseDepartment {
            get;
            set;
        }

        /// <summary>
        /// 序号
        /// </summary>
        public int Number {
            get;
            set;
        }

        /// <summary>
        /// 数量
        /// </summary>
        [JsonProperty("supplierCount")]
        public double? Quantity {
            get;
            set;
        }

        /// <summary>
        /// 占比
        /// </summary>
        [JsonProperty("percent")]
        public string Percent {
            get;
            set;
        }

        /// <summary>
        /// 合计占比
        /// </summary>
        public string TAmount {
            // Fixed total share. It has no setter, so Newtonsoft.Json writes it but has nothing to
            // set when reading.
            get {
                return "100%";
            }
        }
    }
}
