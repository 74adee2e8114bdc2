using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.Infrastructure
{
    /// <summary>
    /// 收货地址选择列表
    /// </summary>
    public interface IDeliveryAddressSelectionListManagerViewModel : IReadOnlyListManagerViewModel<DeliveryAddress>
    {
    }
}
