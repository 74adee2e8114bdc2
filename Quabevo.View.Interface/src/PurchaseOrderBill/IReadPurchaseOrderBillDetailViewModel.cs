/*
 * Joins purchase order bill detail with IReadDetailViewModel; declares no further members.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.PurchaseOrderBill
{
    public interface IReadPurchaseOrderBillDetailViewModel : IPurchaseOrderBillDetailViewModel, IReadDetailViewModel
    {
    }
}
