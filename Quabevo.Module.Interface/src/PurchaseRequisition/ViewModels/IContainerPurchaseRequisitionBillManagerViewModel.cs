using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.PurchaseRequisition.ViewModels
{
    /// <summary>
    /// 请购单容器。
    /// </summary>
    public interface IContainerPurchaseRequisitionBillManagerViewModel : IContainerManagerViewModel
    {
    }
}
