using System;
using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.Interface.PurchaseOrder.ViewModels
{
    /// <summary>
    /// 订单导入预览。
    /// </summary>
    public interface IPreviewPurchaseOrderBillListViewModel : IListManagerViewModel
    {
        void InitCollectionData(IList<PurchaseOrderBillInfo> infos, Action<object> selectedAction);
    }
}
