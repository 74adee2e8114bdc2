using Quabevo.Module.Interface.BaseBill.Repositories;

namespace Quabevo.Module.Interface.InquireBill.Repositories
{
    /// <summary>
    /// 询价单仓储。
    /// </summary>
    public interface IInquireBillRepository : IBillRepository
    {
        /// <summary>未报价的询价单数量。</summary>
        long CountNoQuotationInquire();
    }
}
