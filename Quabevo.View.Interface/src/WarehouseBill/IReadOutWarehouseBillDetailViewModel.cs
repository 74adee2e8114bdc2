/*
 * Joins out warehouse bill detail with IReadDetailViewModel; declares no members.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.WarehouseBill
{
    public interface IReadOutWarehouseBillDetailViewModel : IOutWarehouseBillDetailViewModel, IReadDetailViewModel
    {
    }
}
