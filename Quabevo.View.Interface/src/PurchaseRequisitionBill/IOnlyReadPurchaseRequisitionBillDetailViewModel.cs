namespace Quabevo.View.Interface.PurchaseRequisitionBill
{
    /// <summary>
    /// 只读查看请购单
    /// </summary>
    public interface IOnlyReadPurchaseRequisitionBillDetailViewModel : IReadPurchaseRequisitionBillDetailViewModel
    {
    }
}
