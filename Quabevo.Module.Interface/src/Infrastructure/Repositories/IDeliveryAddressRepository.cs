using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Interface.Infrastructure.Repositories
{
    /// <summary>
    /// 收货地址仓储。
    /// </summary>
    public interface IDeliveryAddressRepository : IModuleRepository
    {
    }
}
