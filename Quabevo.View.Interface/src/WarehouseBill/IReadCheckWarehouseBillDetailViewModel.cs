/*
 * Combines check warehouse bill detail with IReadDetailViewModel; declares no further members.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.WarehouseBill
{
    public interface IReadCheckWarehouseBillDetailViewModel : ICheckWarehouseBillDetailViewModel, IReadDetailViewModel
    {
    }
}
