namespace Quabevo.View.Interface.QuoteBill
{
    /// <summary>
    /// 只读查看报价单
    /// </summary>
    public interface IOnlyReadQuoteBillDetailViewModel : IReadQuoteBillDetailViewModel
    {
    }
}
