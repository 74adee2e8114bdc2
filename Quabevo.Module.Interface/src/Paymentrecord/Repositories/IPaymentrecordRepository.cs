using Quabevo.Module.Interface.BaseBill.Repositories;

namespace Quabevo.Module.Interface.Paymentrecord.Repositories
{
    /// <summary>
    /// 付款单仓储。
    /// </summary>
    public interface IPaymentrecordRepository : IBillRepository
    {
    }
}
