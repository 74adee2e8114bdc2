/*
 * Shared variant of the customer multi-selection list contract, adding no members.
 */
namespace Quabevo.View.Interface
{
    public interface ICustomerSharedMultiSelectionListManagerViewModel : ICustomerMultiSelectionListManagerViewModel
    {
    }
}
