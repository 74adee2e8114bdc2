using System;
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.PurchaseOrderBill
{
    /// <summary>
    /// 预览采购订单列表接口
    /// </summary>
    public interface IPreviewPurchaseOrderBillListViewModel : IPurchaseOrderBillListManagerViewModel
    {

        /// <summary>
        /// 初始化预览列表
        /// </summary>
        /// <param name="infos">需要预览的实体集合</param>        
        /// <param name="selectedAction">选中操作</param>
        void InitCollectionData(List<PurchaseOrderBillInfo> infos, Action<Object> selectedAction);

    }
}
