/*
 * Per-project, per-product detail row. It holds bill amounts and quantities for orders, receipts,
 * returns, stock entries and outputs, the paid amount, and the product's descriptive fields. Copy
 * seeds a new row from a BaseProdInfo.
 */
using Quabevo.Core.Infrastructure;
using System;

namespace Quabevo.Data.Entity
{
    [Serializable]
    public class ProjectProdDetailInfo
    {
        /// <summary>
        /// 项目
        /// </summary>
        public string ProjectName { get; set; }
        public decimal OrderBillAmount { get; set; }
        public decimal ReceiverBillAmount { get; set; }
        public decimal ReturnBillAmount { get; set; }
        public decimal EnterBillAmount { get; set; }
        public decimal OutBillAmount { get; set; }
        public decimal OrderQuantity { get; set; }
        public decimal ReceiverQuantity { get; set; }
        public decimal ReturnQuantity { get; set; }
        public decimal EnterQuantity { get; set; }
        public decimal OutQuantity { get; set; }
        public decimal PayAmount { get; set; }
        #region 辅助字段
        /// <summary>
        ///商品编号
        /// </summary>
        public string ProdNo { get; set; }
        /// <summary>
        /// 商品分类
        /// </summary>
        public string ProdCat { get; set; }
        /// <summary>
        /// 自定义编号
        /// </summary>
        public string ProdCustomNo { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string ProdName { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        public string ProdDescItem { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string ProdUnit { get; set; }
        #endregion

        /// <summary>
        /// Copies only ProdName, DescItem into ProdDescItem, and Unit into ProdUnit. ProdNo,
        /// ProdCat, ProdCustomNo, ProjectName and every amount and quantity stay null or 0 for the
        /// caller to fill. A null prod throws NullReferenceException on the first property read.
        /// </summary>
        public static ProjectProdDetailInfo Copy(BaseProdInfo prod)
        {
            ProjectProdDetailInfo returnValue = new ProjectProdDetailInfo() { ProdName = prod.ProdName, ProdDescItem = prod.DescItem, ProdUnit = prod.Unit };
            return returnValue;
        }
    }
}
