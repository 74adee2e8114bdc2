/*
 * Container manager marker for invoices; declares no members of its own.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Invoice
{
    public interface IContainerInvoiceManagerViewModel : IContainerManagerViewModel
    {
    }
}
