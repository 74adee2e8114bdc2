using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.PurchaseRequisitionBill
{
    /// <summary>
    /// 请购单编辑
    /// </summary>
    public interface IPurchaseRequisitionBillDetailViewModel : IDetailViewModel
    {
    }
}
