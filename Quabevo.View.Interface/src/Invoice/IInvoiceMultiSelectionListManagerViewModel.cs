/*
 * Read-only list manager of InvoiceBillInfo entries that is also a screen; no members.
 */
using Quabevo.Data.Entity;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Invoice
{
    public interface IInvoiceMultiSelectionListManagerViewModel : IReadOnlyListManagerViewModel<InvoiceBillInfo>, IScreenViewModel
    {
    }
}
