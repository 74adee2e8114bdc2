namespace Quabevo.Module.Interface.Paymentrecord.ViewModels
{
    /// <summary>
    /// 只读查看付款单。
    /// </summary>
    public interface IOnlyReadPaymentrecordDetailViewModel : IReadPaymentrecordDetailViewModel
    {
    }
}
