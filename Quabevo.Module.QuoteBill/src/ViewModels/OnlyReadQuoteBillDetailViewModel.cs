/*
 * Read-only quote-bill detail view model that adds nothing to ReadQuoteBillDetailViewModel but
 * exposes it under its own interface.
 */
using Quabevo.Module.Interface.QuoteBill.ViewModels;

using Caliburn.Micro;

namespace Quabevo.Module.QuoteBill.ViewModels
{
    class OnlyReadQuoteBillDetailViewModel: ReadQuoteBillDetailViewModel ,IOnlyReadQuoteBillDetailViewModel
    {
        public OnlyReadQuoteBillDetailViewModel(Interface.QuoteBill.Repositories.IQuoteBillRepository repository): base(repository)
        {
        }
    }
}
