using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Infrastructure.ViewModels
{
    /// <summary>
    /// 收货地址列表。
    /// </summary>
    public interface IDeliveryAddressListManagerViewModel : IListManagerViewModel
    {
    }
}
