/*
 * Reuses the inherited payment record detail view model, adding nothing, and exposes it through
 * the IOnlyReadPaymentrecordDetailViewModel interface.
 */
using Quabevo.Module.Interface.Paymentrecord.Repositories;
using Quabevo.Module.Interface.Paymentrecord.ViewModels;
using Quabevo.Module.Paymentrecord.Resources;


namespace Quabevo.Module.Paymentrecord.ViewModels
{
    internal class OnlyReadPaymentrecordDetailViewModel : ReadPaymentrecordDetailViewModel, IOnlyReadPaymentrecordDetailViewModel
    {
        /// <summary>
        /// Only forwards the repository to the base constructor; this class keeps no state of its
        /// own.
        /// </summary>
        public OnlyReadPaymentrecordDetailViewModel(IPaymentrecordRepository repository)
            : base(repository)
        {          
        }
    }
}
