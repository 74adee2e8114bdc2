/*
 * Read-only list for picking a receiving bill; Read opens the bill, and ReadSupplier opens its
 * supplier, each in a read-only detail dialog.
 */
using Quabevo.Data.Entity;
using Quabevo.View.Interface.Receiver;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Module.Bill.Base;

namespace Quabevo.View.ReceiverBill.ViewModels
{
    public class ReceiverBillSelectionListManagerViewModel : BillReadOnlyListManagerViewModel<ReceiverBillInfo>, IReceiverBillSelectionListManagerViewModel
    {
        #region IHaveDisplayName Members

        public override string DisplayName
        {
            get
            {
                return "请选择收货单";
            }
        }

        #endregion

        #region Actions

        public override void Read(ReceiverBillInfo currentInfo)
        {
            ViewManager.ShowDetailDialog<IOnlyReadReceiverBillDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.ReadOnly, currentInfo);
        }

        /// <summary>
        /// Shows whatever SupplierInfo the bill already holds; nothing here loads it from the
        /// supplier number.
        /// </summary>
        public virtual void ReadSupplier(ReceiverBillInfo currentInfo)
        {
            ViewManager.ShowDetailDialog<View.Interface.IOnlyReadSupplierDetailViewModel>(
                Core.ViewModelComponent.ViewModels.DetailViewModelMode.ReadOnly, currentInfo.SupplierInfo);
        }

        #endregion
    }
}
