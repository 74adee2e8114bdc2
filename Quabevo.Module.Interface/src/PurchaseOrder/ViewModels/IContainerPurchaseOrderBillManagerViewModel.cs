using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.PurchaseOrder.ViewModels
{
    /// <summary>
    /// 订购单容器。
    /// </summary>
    public interface IContainerPurchaseOrderBillManagerViewModel : IContainerManagerViewModel
    {
    }
}
