/*
 * Gives the read-only receiver bill detail its own type for places that only display a bill. It
 * keeps every behaviour of ReadReceiverBillDetailViewModel and passes its four services straight
 * through.
 */
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Service;
using Quabevo.View.Interface.Receiver;

namespace Quabevo.View.ReceiverBill.ViewModels
{
    /// <summary>
    /// 形式详情的一个类，因为有许多地方需要只读地显示收货单（只读视图的TabItem，报表的Lookup查询选择器）
    /// </summary>
    internal class OnlyReadReceiverBillDetailViewModel : ReadReceiverBillDetailViewModel, IOnlyReadReceiverBillDetailViewModel
    {
        public OnlyReadReceiverBillDetailViewModel(
            IReceiverBillInfoService receiverBillInfoService,
            ISupplierInfoService supplierInfoService, IPurchaseOrderService purchaseOrderService,
            ICommonParamService commonParamService)
            : base(receiverBillInfoService, supplierInfoService, purchaseOrderService, commonParamService)
        {
            // Keeps this type in read-only mode as well.
            DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }
    }
}
