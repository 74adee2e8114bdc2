/*
 * Report row for one product within a project aggregate, holding plain product text fields without
 * change notification.
 */
namespace Quabevo.Domain.Modules.ReportInfo
{
    using Quabevo.Domain.Infrastructure;

    public class ProjectProdDetailInfo : ProjectAggregateInfo
    {

        #region Properties

        /// <summary>
        /// 产品编号
        /// </summary>
        public string ProdNo { get; set; }

        /// <summary>
        /// 产品类别
        /// </summary>
        public string ProdCat { get; set; }

        /// <summary>
        /// 客户编码
        /// </summary>
        public string ProdCustomNo { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProdName { get; set; }

        /// <summary>
        /// 产品描述
        /// </summary>
        public string ProdDescItem { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string ProdUnit { get; set; }

        #endregion

        #region

        /// <summary>
        /// 拷贝产品级信息
        /// </summary>
        public static ProjectProdDetailInfo Copy(BaseProdInfo prod)
        {
            // Only name, description and unit are taken from the product, with the description
            // going to ProdDescItem and the unit to ProdUnit. ProdNo, ProdCat and ProdCustomNo
            // stay null.
            return new ProjectProdDetailInfo()
                       {
                           ProdName = prod.ProdName, 
                           ProdDescItem = prod.DescItem, 
                           ProdUnit = prod.Unit
                       };
        }

        #endregion
    }
}
