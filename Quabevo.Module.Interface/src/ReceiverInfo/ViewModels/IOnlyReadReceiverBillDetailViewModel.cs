namespace Quabevo.Module.Interface.ReceiverInfo.ViewModels
{
    /// <summary>
    /// 只读查看收货单。
    /// </summary>
    public interface IOnlyReadReceiverBillDetailViewModel : IReadReceiverBillDetailViewModel
    {
    }
}
