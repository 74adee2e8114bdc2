/*
 * Category checkbox selection contract: a read-only ProdCategoryInfo list that is also a screen
 * view model.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface
{
    public interface IProdCategoryCheckBoxSelectionViewModel : IReadOnlyListManagerViewModel<ProdCategoryInfo>, IScreenViewModel
    {
    }
}
