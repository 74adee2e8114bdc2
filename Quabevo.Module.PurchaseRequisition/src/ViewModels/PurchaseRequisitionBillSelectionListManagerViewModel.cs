/*
 * Lists purchase requisition bills for selection in read-only form, using the repository injected
 * by the container. Reading a row opens that bill in a read-only detail dialog.
 */
namespace Quabevo.Module.PurchaseRequisition.ViewModels
{
    using Quabevo.Module.Bill.Base;
    using Quabevo.Module.Interface.PurchaseRequisition.Repositories;
    using Quabevo.Module.Interface.PurchaseRequisition.ViewModels;
    using Quabevo.Domain.Modules.Bills;
    using Quabevo.Shell.Interface.ViewModels;
    using Quabevo.Core.ViewModelComponent.ViewModels;
    /// <summary>
    /// 请购单的选择列表ViewModel
    /// </summary>
    public class PurchaseRequisitionBillSelectionListManagerViewModel : BillReadOnlyListManagerViewModel<PurchaseRequisitionBillInfo>,
        IPurchaseRequisitionBillSelectionListManagerViewModel
    {

        public PurchaseRequisitionBillSelectionListManagerViewModel(IPurchaseRequisitionBillRepository purchaseRequisitionBillRepository){
            // _repository is not declared in this class, so the injected repository is stored in a
            // field the base list manager provides.
            _repository = purchaseRequisitionBillRepository;
        }
        public override string DisplayName
        {
            get
            {
                return "请选择请购单";
            }
        }

        public override void Read(PurchaseRequisitionBillInfo currentInfo)
        {
            // Opens the only-read detail view model in Read mode for the chosen bill.
            ViewManager.ShowDetailDialog<IOnlyReadPurchaseRequisitionBillDetailViewModel>(DetailViewModelMode.Read, currentInfo);
        }

    }
}
