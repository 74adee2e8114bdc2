/*
 * Gives each view model its WPF Window and a settable link to its hosting container.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace Quabevo.Core.ViewModelComponent.Interfaces
{
    public interface IViewModel
    {
        Window SelfView { get; }
        IContainerManagerViewModel ContainerViewModel { get; set; }
    }
}
