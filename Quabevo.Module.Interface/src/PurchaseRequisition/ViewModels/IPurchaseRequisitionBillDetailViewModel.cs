using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.PurchaseRequisition.ViewModels
{
    /// <summary>
    /// 请购单编辑。
    /// </summary>
    public interface IPurchaseRequisitionBillDetailViewModel : IDetailViewModel
    {
    }
}
