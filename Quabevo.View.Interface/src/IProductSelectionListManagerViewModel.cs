/*
 * Defines a read-only list manager over ProdInfo items, adding one settable flag for showing the
 * warehouse filter.
 */
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface
{
    // 产品库-mini
    public interface IProductSelectionListManagerViewModel : IReadOnlyListManagerViewModel<Data.Entity.ProdInfo>
    {
        bool IsDisplayWarehoseFilter { get; set; }
    }
}
