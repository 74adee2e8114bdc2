namespace Quabevo.Module.Interface.PurchaseRequisition.ViewModels
{
    /// <summary>
    /// 只读查看请购单。
    /// </summary>
    public interface IOnlyReadPurchaseRequisitionBillDetailViewModel : IReadPurchaseRequisitionBillDetailViewModel
    {
    }
}
