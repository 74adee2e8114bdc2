using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Paymentrecord.ViewModels
{
    /// <summary>
    /// 付款单列表。
    /// </summary>
    public interface IPaymentrecordListManagerViewModel : IListManagerViewModel
    {
    }
}
