/*
 * Detail view model marker for contacter settings; declares no members.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Supplier
{
    public interface IContacterSettingViewModel : IDetailViewModel
    {
    }
}
