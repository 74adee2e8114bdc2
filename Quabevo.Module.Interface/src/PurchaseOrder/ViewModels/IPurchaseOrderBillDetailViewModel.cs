using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.Interface.PurchaseOrder.ViewModels
{
    /// <summary>
    /// 订购单编辑。
    /// </summary>
    public interface IPurchaseOrderBillDetailViewModel : IDetailViewModel
    {
        /// <summary>解除订单的忽略提醒。</summary>
        void SetIgnoreOff(object info);

        void SetSex(PurchaseOrderBillInfo currentInfo);
    }
}
