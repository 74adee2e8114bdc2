/*
 * Combines returned bill detail with IReadDetailViewModel; declares no members.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.ReturnedBill
{
    public interface IOnlyReadReturnedBillDetailViewModel : IReturnedBillDetailViewModel, IReadDetailViewModel
    {
    }
}
