/*
 * Joins sale order bill detail with IReadDetailViewModel; declares no members.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.SaleOrderBill
{
    public interface IReadSaleOrderBillDetailViewModel : ISaleOrderBillDetailViewModel, IReadDetailViewModel
    {
    }
}
