using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.InquireBill
{
    /// <summary>
    /// 询价编辑接口
    /// </summary>
    public interface IInquireBillDetailViewModel : IDetailViewModel
    {
        /// <summary>
        /// 从请购带出信息
        /// </summary>
        void BatchCopyFromPurchaseReq();
    }
}
