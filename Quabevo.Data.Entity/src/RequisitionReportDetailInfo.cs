/*
 * Requisition report detail row adding a main-business name and a handler name to the shared
 * report detail row.
 */
using System;

namespace Quabevo.Data.Entity {
    [Serializable]
    public class RequisitionReportDetailInfo : ReportDetailInfo {
        /// <summary>
        /// 主营
        /// </summary>
        public string OurName {
            get;
            set;
        }

        /// <summary>
        /// 经办人
        /// </summary>
        public string OurContacterName {
            get;
            set;
        }
    }
}
