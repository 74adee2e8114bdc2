namespace Quabevo.Module.Interface.PurchaseOrder.ViewModels
{
    /// <summary>
    /// 只读查看订购单。
    /// </summary>
    public interface IOnlyReadPurchaseOrderBillDetailViewModel : IReadPurchaseOrderBillDetailViewModel
    {
    }
}
