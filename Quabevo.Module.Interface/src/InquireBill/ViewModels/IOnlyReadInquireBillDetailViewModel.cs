namespace Quabevo.Module.Interface.InquireBill.ViewModels
{
    /// <summary>
    /// 只读查看询价单。
    /// </summary>
    public interface IOnlyReadInquireBillDetailViewModel : IReadInquireBillDetailViewModel
    {
    }
}
