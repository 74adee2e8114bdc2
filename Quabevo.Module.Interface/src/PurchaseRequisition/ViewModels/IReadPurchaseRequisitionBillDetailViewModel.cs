using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.PurchaseRequisition.ViewModels
{
    /// <summary>
    /// 查看请购单。
    /// </summary>
    public interface IReadPurchaseRequisitionBillDetailViewModel : IPurchaseRequisitionBillDetailViewModel, IReadDetailViewModel
    {
        /// <summary>下推订购单。</summary>
        void Order();

        /// <summary>下推询价单。</summary>
        void Inquire();
    }
}
