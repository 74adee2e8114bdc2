using System;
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
        /// <summary>
        /// 客户编号
        /// </summary>
        String CustomerNo { get; set; }

    }
}
