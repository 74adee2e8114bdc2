/*
 * Payment record detail plus IReadDetailViewModel; inherits BatchPayFromPurchaseOrderBill and adds
 * nothing.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Paymentrecord
{
    public interface IReadPaymentrecordDetailViewModel : IPaymentrecordDetailViewModel, IReadDetailViewModel
    {
    }
}
