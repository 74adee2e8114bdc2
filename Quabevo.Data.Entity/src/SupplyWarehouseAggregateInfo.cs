using System;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 采供渠道库存统计
    /// </summary>
    [Serializable]
    public class SupplyWarehouseAggregateInfo : ProdReportInfo
    {
        /// <summary>
        /// 入库单据数
        /// </summary>
        public int EnterBillCount { get; set; }
        /// <summary>
        /// 入库金额
        /// </summary>
        public decimal EnterAmount { get; set; }
        /// <summary>
        /// 入库数量
        /// </summary>
        public decimal EnterQuantity { get; set; }
        /// <summary>
        /// 出库单据数
        /// </summary>
        public int OutBillCount { get; set; }
        /// <summary>
        /// 出库金额
        /// </summary>
        public decimal OutAmount { get; set; }
        /// <summary>
        /// 出库数量
        /// </summary>
        public decimal OutQuantity { get; set; }
        /// <summary>
        /// 差异金额
        /// </summary>
        public decimal DiffAmount { get; set; }
        /// <summary>
        /// 差异数量
        /// </summary>
        public decimal DiffQuantity { get; set; }
    }
}
