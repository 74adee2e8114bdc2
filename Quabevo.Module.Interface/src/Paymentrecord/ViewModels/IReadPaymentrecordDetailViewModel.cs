using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Paymentrecord.ViewModels
{
    /// <summary>
    /// 查看付款单。
    /// </summary>
    public interface IReadPaymentrecordDetailViewModel : IPaymentrecordDetailViewModel, IReadDetailViewModel
    {
    }
}
