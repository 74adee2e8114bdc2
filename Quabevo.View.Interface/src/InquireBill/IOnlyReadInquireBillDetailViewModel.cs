namespace Quabevo.View.Interface.InquireBill
{
    /// <summary>
    /// 只读查看询价单
    /// </summary>
    public interface IOnlyReadInquireBillDetailViewModel : IReadInquireBillDetailViewModel
    {
    }
}
