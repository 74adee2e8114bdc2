using Quabevo.Module.Interface.BaseBill.Repositories;

namespace Quabevo.Module.Interface.ReturnedInfo.Repositories
{
    /// <summary>
    /// 退货单仓储。
    /// </summary>
    public interface IReturnedBillRepository : IBillRepository
    {
    }
}
