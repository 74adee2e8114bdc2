/*
 * Container contract for the enterprise edition area, adding no members.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.EnterpriseEdition
{
    public interface IContainerEnterpriseEditionManagerViewModel : IContainerManagerViewModel
    {
    }
}
