using System;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 仓库品类统计
    /// </summary>
    [Serializable]
    public class ProductWareHouseAmoutDetailInfo : ProdReportInfo
    {
        /// <summary>
        /// 入库数量
        /// </summary>
        public decimal EnterQuantity { get; set; }
        /// <summary>
        /// 入库金额
        /// </summary>
        public decimal EnterAmount { get; set; }
        /// <summary>
        /// 出库数量
        /// </summary>
        public decimal OutQuantity { get; set; }
        /// <summary>
        /// 出库金额
        /// </summary>
        public decimal OutAmount { get; set; }
        /// <summary>
        /// 差异金额
        /// </summary>
        public decimal DiffAmount { get; set; }
        /// <summary>
        /// 金额百分比
        /// </summary>
        public decimal Amountrate { get; set; }
    }
}
