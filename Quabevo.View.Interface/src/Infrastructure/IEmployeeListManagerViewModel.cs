/*
 * Declares a list manager view model contract with one parameterless method.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Infrastructure
{
    public interface IEmployeeListManagerViewModel : IListManagerViewModel
    {
        void OpenNewChildViewWhenLoad();
    }
}
