/*
 * A read-only quote bill detail view model that adds nothing of its own: its constructor passes
 * all five services unchanged to the read quote bill detail view model.
 */
using Quabevo.Data.Service;
using Quabevo.View.Interface.QuoteBill;

namespace Quabevo.View.QuoteBill.ViewModels
{
    internal class OnlyReadQuoteBillDetailViewModel : ReadQuoteBillDetailViewModel, IOnlyReadQuoteBillDetailViewModel
    {
        public OnlyReadQuoteBillDetailViewModel(IInquireService inquireService, IQuoteService quoteService, IProdInfoService prodInfoService, ISupplierInfoService supplierService, ICommonParamService commonParamService)
            : base(inquireService, quoteService, prodInfoService, supplierService,commonParamService)
        {

        }
    }
}
