/*
 * Per-project totals for a project aggregate report. All are decimals that default to 0 and are
 * filled by whoever builds the report.
 */
using System;

namespace Quabevo.Data.Entity
{
    [Serializable]
    public class ProjectAggregateInfo : BaseReportInfo
    {

        /// <summary>
        /// 项目名称
        /// </summary>
        public string ProjectName { get; set; }
        /// <summary>
        /// 采购金额
        /// </summary>
        public decimal OrderAmount { get; set; }
        public decimal RecerverAmount { get; set; }
        /// <summary>
        /// 退货金额
        /// </summary>
        public decimal ReturnedAmount { get; set; }
        /// <summary>
        /// 入库金额
        /// </summary>
        public decimal EnterAmount { get; set; }

        /// <summary>
        /// 付款金额
        /// </summary>
        public decimal PayAmount { get; set; }

        /// <summary>
        /// These three aggregate amounts are stored next to the amounts above, not summed from
        /// them.
        /// </summary>
        public decimal EnterAggAmount { get; set; }
        public decimal OrderAggAmount { get; set; }
        public decimal OutAggAmount { get; set; }
    }
}
