using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.PurchaseOrder.ViewModels
{
    /// <summary>
    /// 发送订单状态。
    /// </summary>
    public interface ISendOrderStatusViewModel : IDetailViewModel
    {
    }
}
