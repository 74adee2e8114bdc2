using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Infrastructure
{
    /// <summary>
    /// 收货地址详情
    /// </summary>
    public interface IDeliveryAddressDetailViewModel : IDetailViewModel
    {
    }
}
