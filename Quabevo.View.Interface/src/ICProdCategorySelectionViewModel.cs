/*
 * Category selection contract combining a read-only ProdCategoryInfo list with screen behaviour.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface
{
    public interface ICProdCategorySelectionViewModel : IReadOnlyListManagerViewModel<ProdCategoryInfo>, IScreenViewModel
    {
    }
}
