/*
 * Contract detail view model variant that adds no members of its own.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Contract
{
    public interface IPartReadContractDetailViewModel : IContractDetailViewModel
    {
    }
}
