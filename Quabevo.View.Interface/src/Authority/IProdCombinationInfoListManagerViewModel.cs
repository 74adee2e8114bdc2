/*
 * List manager contract for product combination entries, adding no members.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Authority
{
    public interface IProdCombinationInfoListManagerViewModel : IListManagerViewModel
    {
    }
}
