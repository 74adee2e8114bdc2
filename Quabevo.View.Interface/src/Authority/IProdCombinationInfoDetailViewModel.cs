/*
 * Detail view model contract that also exposes a settable container view model.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Authority
{
    public interface IProdCombinationInfoDetailViewModel : IDetailViewModel
    {
        IContainerManagerViewModel ContainerViewModel { get; set; }
    }
}
