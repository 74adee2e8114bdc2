using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.QuoteBill
{
    /// <summary>
    /// 查看报价提交
    /// </summary>
    public interface IReadQuoteBillDetailViewModel : IQuoteBillDetailViewModel, IReadDetailViewModel
    {
        /// <summary>
        /// 订单处理
        /// </summary>
        void Order();

        /// <summary>
        /// 供应商--保存报价联系方式
        /// </summary>
        void SaveSupplierInfo();
    }
}
