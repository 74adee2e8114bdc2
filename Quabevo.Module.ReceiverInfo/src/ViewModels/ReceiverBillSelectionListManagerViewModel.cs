/*
 * Lists receiver notes read-only so one can be picked, under a fixed dialog title, using the
 * injected receiver note repository. Read and ReadSupplier each open a read-only detail dialog,
 * one for the note itself and one for its SupplierInfo.
 */
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Interface.ReceiverInfo.ViewModels;
using Quabevo.Module.Interface.ReceiverInfo.Repositories;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Common.Components;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.ReceiverInfo.ViewModels
{
    public class ReceiverBillSelectionListManagerViewModel : BillReadOnlyListManagerViewModel<ReceiverBillInfo>, 
		                                                  IReceiverBillSelectionListManagerViewModel
    {
         public override string DisplayName {
		     get { return "请选择收货单"; }
	     }

        public ReceiverBillSelectionListManagerViewModel(IReceiverBillRepository receiverBillRepository)
        {
            _repository = receiverBillRepository;
        }

        public override void Read(ReceiverBillInfo currentInfo)
        {
            // Uses ShowDetailDialog in Read mode with the given note.
            ViewManager.ShowDetailDialog<IOnlyReadReceiverBillDetailViewModel>(DetailViewModelMode.Read, currentInfo);
        }

        public virtual void ReadSupplier(ReceiverBillInfo currentInfo)
        {
            // Reads currentInfo.SupplierInfo directly, so currentInfo must not be null here.
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.Read,
                                                                           currentInfo.SupplierInfo);
        }
    }
}
