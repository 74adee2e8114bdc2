using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.PurchaseOrderBill
{
    /// <summary>
    /// 只读查看采购订单
    /// </summary>
    public interface IOnlyReadPurchaseOrderBillDetailViewModel : IPurchaseOrderBillDetailViewModel, IReadDetailViewModel
    {
    }
}
