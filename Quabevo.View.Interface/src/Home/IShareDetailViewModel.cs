/*
 * Screen view model contract for the share detail view, with no extra members.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Home
{
    public interface IShareDetailViewModel : IScreenViewModel
    {
    }
}
