using System;
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 商品单选用列表管理者
    /// </summary>
    public interface IProductSingleSelectionListManagerViewModel : IProductSelectionViewListManagerViewModel
    {
        /// <summary>
        /// 货商编号
        /// </summary>
        String SupplierNo { get; set; }
        bool IsShowContinueNew { get; set; }
        /// <summary>
        /// 客户编号
        /// </summary>
        String CustomerNo { get; set; }
        /// <summary>
        /// 全选：收到所有选中的货品
        /// </summary>
        Action<IList<ProdInfo>> SelectAllAction { get; set; }
        /// <summary>
        /// 新增货品，prodInfo为替换的单据货品
        /// </summary>
        void New(ProdInfo prodInfo = null);

    }
}
