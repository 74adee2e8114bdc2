using System;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 供应商的商品多选列表
    /// </summary>
    public interface ISupplyProductMultiSelectionListManagerViewModel : IProductMultiSelectionListManagerViewModel
	{
        /// <summary>
        /// 供应商编号
        /// </summary>
        String SupplierNo { get; set; }
    }
}
