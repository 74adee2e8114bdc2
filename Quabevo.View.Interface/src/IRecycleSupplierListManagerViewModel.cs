/*
 * List manager contract for the supplier recycle list, adding no members.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface
{
    public interface IRecycleSupplierListManagerViewModel : IListManagerViewModel
    {
    }
}
