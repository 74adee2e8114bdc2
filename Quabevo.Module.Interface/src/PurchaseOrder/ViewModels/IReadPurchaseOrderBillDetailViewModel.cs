using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.PurchaseOrder.ViewModels
{
    /// <summary>
    /// 查看订购单。
    /// </summary>
    public interface IReadPurchaseOrderBillDetailViewModel : IPurchaseOrderBillDetailViewModel, IReadDetailViewModel
    {
        /// <summary>收货。</summary>
        void Receive();
    }
}
