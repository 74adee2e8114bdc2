using Quabevo.Module.Interface.BaseBill.Repositories;

namespace Quabevo.Module.Interface.ReceiverInfo.Repositories
{
    /// <summary>
    /// 收货单仓储。
    /// </summary>
    public interface IReceiverBillRepository : IBillRepository
    {
    }
}
