/*
 * Read-only list manager of SysAdminParam entries that is also a screen; declares no members of
 * its own.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.Infrastructure.ControlViewModels
{
    public interface IAddressSelectionControlViewModel : IReadOnlyListManagerViewModel<SysAdminParam>, IScreenViewModel
    {
    }
}
