using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Infrastructure.ViewModels
{
    /// <summary>
    /// 收货地址选择列表。
    /// </summary>
    public interface IDeliveryAddressSelectionListManagerViewModel : IListManagerViewModel
    {
    }
}
