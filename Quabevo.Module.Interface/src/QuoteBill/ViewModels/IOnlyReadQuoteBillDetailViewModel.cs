namespace Quabevo.Module.Interface.QuoteBill.ViewModels
{
    /// <summary>
    /// 只读查看报价单。
    /// </summary>
    public interface IOnlyReadQuoteBillDetailViewModel : IReadQuoteBillDetailViewModel
    {
    }
}
