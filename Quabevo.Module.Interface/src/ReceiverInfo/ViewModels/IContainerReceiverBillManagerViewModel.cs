using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.ReceiverInfo.ViewModels
{
    /// <summary>
    /// 收货与退货容器。
    /// </summary>
    public interface IContainerReceiverBillManagerViewModel : IContainerManagerViewModel
    {
    }
}
