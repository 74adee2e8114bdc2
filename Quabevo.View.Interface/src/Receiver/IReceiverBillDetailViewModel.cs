/*
 * Detail view model marker for receiver bills; declares no members of its own.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Receiver
{
    public interface IReceiverBillDetailViewModel : IDetailViewModel
    {
    }
}
