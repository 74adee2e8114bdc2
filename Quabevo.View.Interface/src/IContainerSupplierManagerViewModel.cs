/*
 * Supplier container contract adding an ActivateItem2 member that takes a screen view model.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface
{
    public interface IContainerSupplierManagerViewModel : IContainerManagerViewModel
    {
        void ActivateItem2(IScreenViewModel item);
    }
}
