/*
 * Combines receiver bill detail with IReadDetailViewModel; declares no members.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Receiver
{
    public interface IOnlyReadReceiverBillDetailViewModel : IReceiverBillDetailViewModel, IReadDetailViewModel
    {
    }
}
