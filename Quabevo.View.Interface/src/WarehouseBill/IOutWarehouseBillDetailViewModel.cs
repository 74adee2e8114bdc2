/*
 * Detail view model contract that adds project setup and two saves from another bill, one untyped
 * and one typed as SaleOutWarehouseBillInfo.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity.SaleOrder;

namespace Quabevo.View.Interface.WarehouseBill
{
    public interface IOutWarehouseBillDetailViewModel : IDetailViewModel
    {
        void InitProjectInfo(string projectName);
        void SaveFromAnotherBill(object info);
        void BatchSave(SaleOutWarehouseBillInfo anotherInfo);
    }
}
