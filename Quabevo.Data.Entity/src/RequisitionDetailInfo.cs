using System;
using Quabevo.Core.Infrastructure;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// Requisition report row comparing planned, ordered and entered quantities and amounts per
    /// department.
    /// </summary>
    [Serializable]
    public class RequisitionDetailInfo : ProdReportInfo
    {
        /// <summary>
        /// 领用部门
        /// </summary>
        public string Department { get; set; }

        /// <summary>
        /// 计划数量
        /// </summary>
        public decimal PurchaseRequisitionQuantity { get; set; }

        /// <summary>
        /// 采购数量
        /// </summary>
        public decimal OrderQuantity { get; set; }

        /// <summary>
        /// 入库数量
        /// </summary>
        public decimal EnterQuantity { get; set; }


        /// <summary>
        /// 计划金额
        /// </summary>
        public decimal PurchaseRequisitionAmount { get; set; }

        /// <summary>
        /// 采购金额
        /// </summary>
        public decimal OrderAmount { get; set; }

        /// <summary>
        /// 入库金额
        /// </summary>
        public decimal EnterAmount { get; set; }

        /// <summary>
        /// Number of bills counted into this row.
        /// </summary>
        public int BillCount
        {
            get;
            set;
        }

        /// <summary>
        /// 均价
        /// </summary>
        private decimal _avgragePrice;
       
    }
}
