/*
 * Read-only payment-record detail view model that adds nothing of its own: the constructor passes
 * its four services to ReadPaymentrecordDetailViewModel and exposes the
 * IOnlyReadPaymentrecordDetailViewModel interface.
 */
using Quabevo.Data.Service;
using Quabevo.View.Interface.Paymentrecord;

namespace Quabevo.View.Paymentrecord.ViewModels
{
    internal class OnlyReadPaymentrecordDetailViewModel : ReadPaymentrecordDetailViewModel, IOnlyReadPaymentrecordDetailViewModel
    {
        public OnlyReadPaymentrecordDetailViewModel(IPaymentrecordInfoService paymentrecordInfoService, IPurchaseOrderService purchaseOrderService, ICommonParamService commonParamService, ISupplierInfoService supplierInfoService)
            : base(paymentrecordInfoService, purchaseOrderService, commonParamService, supplierInfoService)
        {
        }
    }
}
