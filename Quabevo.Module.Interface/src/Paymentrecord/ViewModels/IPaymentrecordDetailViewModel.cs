using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Paymentrecord.ViewModels
{
    /// <summary>
    /// 付款单编辑。
    /// </summary>
    public interface IPaymentrecordDetailViewModel : IDetailViewModel
    {
    }
}
