/*
 * List manager marker for available products; adds nothing to IListManagerViewModel.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Product
{
    public interface IAvailableProdListManagerViewModel : IListManagerViewModel
    {
    }
}
