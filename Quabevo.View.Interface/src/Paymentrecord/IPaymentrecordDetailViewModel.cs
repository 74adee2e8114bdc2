using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Paymentrecord
{
    /// <summary>
    /// 付款记录编辑接口
    /// </summary>
    public interface IPaymentrecordDetailViewModel : IDetailViewModel
    {
        /// <summary>
        /// 批量创建付款记录
        /// </summary>
        void BatchPayFromPurchaseOrderBill();
    }
}
