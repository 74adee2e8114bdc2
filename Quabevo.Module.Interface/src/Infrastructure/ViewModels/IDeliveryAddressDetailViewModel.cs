using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Infrastructure.ViewModels
{
    /// <summary>
    /// 收货地址编辑。
    /// </summary>
    public interface IDeliveryAddressDetailViewModel : IDetailViewModel
    {
    }
}
