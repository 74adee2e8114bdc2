using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Paymentrecord.ViewModels
{
    /// <summary>
    /// 付款单容器。
    /// </summary>
    public interface IContainerPaymentrecordManagerViewModel : IContainerManagerViewModel
    {
    }
}
