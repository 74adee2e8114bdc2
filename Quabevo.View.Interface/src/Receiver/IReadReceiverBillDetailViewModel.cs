using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Receiver
{
    /// <summary>
    /// 查看收货资料
    /// </summary>
    public interface IReadReceiverBillDetailViewModel : IReadDetailViewModel
    {
        /// <summary>
        /// 供应商(门户)
        /// </summary>
        void ReadSupplier();

        /// <summary>
        /// 退料
        /// </summary>
        void Return();
    }
}
