/*
 * Purchase receipt trace row adding a handler name and a DateTime receipt date, which holds
 * DateTime.MinValue until assigned.
 */
using System;

namespace Quabevo.Data.Entity {
    [Serializable]
    public class PurchaseEnterwarehouseTraceInfo : ReportFlowDetailInfo {
        /// <summary>
        /// 收货日期DateTime
        /// </summary>
        public DateTime DBillDate1 {
            get;
            set;
        }

        /// <summary>
        /// 经办人
        /// </summary>
        public string EnterName {
            get;
            set;
        }
    }
}
