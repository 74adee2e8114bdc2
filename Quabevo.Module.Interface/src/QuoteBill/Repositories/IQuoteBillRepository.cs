using Quabevo.Module.Interface.BaseBill.Repositories;

namespace Quabevo.Module.Interface.QuoteBill.Repositories
{
    /// <summary>
    /// 报价单仓储。
    /// </summary>
    public interface IQuoteBillRepository : IBillRepository
    {
        /// <summary>生成询价单下报价单的流水号。</summary>
        string GenerateSerialNo(string inquireBillNo);

        /// <summary>统计已生成订单的报价单。</summary>
        long CountOrderedQuote();
    }
}
