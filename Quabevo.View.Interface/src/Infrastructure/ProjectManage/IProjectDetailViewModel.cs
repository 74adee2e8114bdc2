/*
 * Declares a detail view model contract whose only member sets a name.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Infrastructure.ProjectManage
{
    public interface IProjectDetailViewModel : IDetailViewModel
    {
        void SetName(string name);
    }
}
