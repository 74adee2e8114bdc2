/*
 * Screen with a read-only ReceiverBillInfo list; declares no members of its own.
 */
using Quabevo.Data.Entity;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Receiver
{
    public interface IReceiverBillSelectionListManagerViewModel : IReadOnlyListManagerViewModel<ReceiverBillInfo>, IScreenViewModel
    {
    }
}
