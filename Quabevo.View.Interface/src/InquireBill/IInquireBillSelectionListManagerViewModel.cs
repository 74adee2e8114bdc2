/*
 * Read-only list manager of InquireBillInfo entries that is also a screen; declares no members.
 */
using Quabevo.Data.Entity;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.InquireBill
{
    public interface IInquireBillSelectionListManagerViewModel : IReadOnlyListManagerViewModel<InquireBillInfo>, IScreenViewModel
    {
    }
}
