/*
 * Detail view model contract that adds project setup and two saves from another bill, one typed as
 * PurchaseEnterWarehouseBillInfo and one untyped.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity.PurchaseOrder;

namespace Quabevo.View.Interface.WarehouseBill
{
    public interface IEnterWarehouseBillDetailViewModel : IDetailViewModel
    {
        void InitProjectInfo(string projectName);
        void BatchSave(PurchaseEnterWarehouseBillInfo anotherInfo);
        void SaveFromAnotherBill(object info);
    }
}
