using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.ReceiverInfo.ViewModels
{
    /// <summary>
    /// 查看收货单。
    /// </summary>
    public interface IReadReceiverBillDetailViewModel : IReceiverBillDetailViewModel, IReadDetailViewModel
    {
        /// <summary>下推退货单。</summary>
        void Return();
    }
}
