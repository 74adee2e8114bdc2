using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Paymentrecord
{
    /// <summary>
    /// 只读查看付款单
    /// </summary>
    public interface IOnlyReadPaymentrecordDetailViewModel : IReadDetailViewModel
    {
    }
}
