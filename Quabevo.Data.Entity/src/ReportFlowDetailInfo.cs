using System;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// One movement row of a flow report. BillDate is the text form and DBillDate the parsed date.
    /// </summary>
    [Serializable]
    public class ReportFlowDetailInfo : ProdReportInfo
    {
        #region NotifyProperty

        /// <summary>
        /// 单价(出库或入库)
        /// </summary>
        public decimal? UnitPrice { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal? DeductAmount { get; set; }

        /// <summary>
        /// 账单日期
        /// </summary>
        public virtual string BillDate { get; set; }

        /// <summary>
        /// 账单日期
        /// </summary>
        public DateTime DBillDate { get; set; }

        /// <summary>
        /// 单据号
        /// </summary>
        public string BillNo { get; set; }

        /// <summary>
        /// 单据展示号
        /// </summary>
        [JsonProperty("displayBillNo")]
        public string BillCustomNo { get; set; }

        /// <summary>
        /// 业务类型
        /// </summary>
        public string BusinessType { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks { get; set; }
        #endregion
    }
}
