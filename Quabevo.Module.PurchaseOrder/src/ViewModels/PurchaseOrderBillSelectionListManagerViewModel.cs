/*
 * Lists purchase order bills read-only so one can be picked, and opens read-only detail dialogs
 * for a bill or its supplier through ViewManager. Data comes from the injected repository.
 */
using Quabevo.Module.Interface.PurchaseOrder.Repositories;
using Quabevo.Shell.Interface.ViewModels;
using Caliburn.Micro;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Module.Bill.Base;

namespace Quabevo.Module.PurchaseOrder.ViewModels
{
    public class PurchaseOrderBillSelectionListManagerViewModel : BillReadOnlyListManagerViewModel<PurchaseOrderBillInfo>, IPurchaseOrderBillSelectionListManagerViewModel
    {
        public PurchaseOrderBillSelectionListManagerViewModel(IPurchaseOrderBillRepository purchaseOrderBillRepository)
        {
            // Assigns the inherited _repository field, so the base list manager reads bills from
            // this purchase order repository.
            _repository = purchaseOrderBillRepository;
        }

        public override string DisplayName
        {
            get { return "请选择采购订单"; }
        }

        public override void Read(PurchaseOrderBillInfo currentInfo)
        {
            // The trailing null leaves the optional last argument unset.
            ViewManager.ShowDetailDialog<IOnlyReadPurchaseOrderBillDetailViewModel>(DetailViewModelMode.OnlyRead, currentInfo, null);
        }

        public virtual void ReadSupplier(PurchaseOrderBillInfo currentInfo)
        {
            // Passes the bill's SupplierInfo rather than the bill, so a null currentInfo throws
            // here.
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.OnlyRead, currentInfo.SupplierInfo, null);
        }
    }
}
