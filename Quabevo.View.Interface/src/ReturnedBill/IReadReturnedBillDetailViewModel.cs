using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.ReturnedBill
{
    /// <summary>
    /// 查看退料资料
    /// </summary>
    public interface IReadReturnedBillDetailViewModel : IReadDetailViewModel
    {
        /// <summary>
        /// 供应商(门户)
        /// </summary>
        void ReadSupplier();
    }
}
