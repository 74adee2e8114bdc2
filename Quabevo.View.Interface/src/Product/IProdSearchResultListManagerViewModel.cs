/*
 * Declares a screen view model contract that filters products by a filter string.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Product
{
    public interface IProdSearchResultListManagerViewModel : IScreenViewModel
    {
        void FilterProds(string strFilter);
    }
}
