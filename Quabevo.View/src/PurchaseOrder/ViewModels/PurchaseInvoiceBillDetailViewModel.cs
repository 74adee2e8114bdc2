/*
 * Detail screen for one purchase invoice, opened inside the purchase-order container view model. A
 * new entry takes its data from AnotherInfo, an edit is loaded by the base class, and both then
 * attach change tracking. OnSave sends SaveNew or SaveEdit depending on the mode. On success it
 * shows a message, returns the saved info to the caller's callback and leaves the container.
 */
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.PurchaseOrderBill;
using Caliburn.Micro;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    public class PurchaseInvoiceBillDetailViewModel : DetailViewModel<PurchaseInvoiceBillInfo>, IPurchaseInvoiceBillDetailViewModel
    {
        /// <summary>
        /// Resolved from ClassFactory on every access rather than stored.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel { get { return ClassFactory.GetInstance<IContainerPurchaseOrderBillManagerViewModel>(); } }
        protected override void OnInitialize()
        {
            DisplayName = GetLanguageValue("DeliveredInvoice");
            base.OnInitialize();
        }
        public override void LoadNewInfo()
        {
            // Set before the base call runs; it is null if AnotherInfo is not a
            // PurchaseInvoiceBillInfo.
            CurrentInfo = AnotherInfo as PurchaseInvoiceBillInfo;
            base.LoadNewInfo();
            AddSubscribeNotify();
        }
        public override void LoadModifyInfo()
        {
            base.LoadModifyInfo();
            AddSubscribeNotify();
        }

        protected override void OnSave()
        {
            this.QuabevoRequest(() =>
                                 {
                                     if (DetailViewModelMode == DetailViewModelMode.New)
                                     {
                                         // Both saves are keyed by the bill's FK_BILL_NO; any mode
                                         // other than New or Modify makes the lambda return null.
                                         return QuabevoPurchaseInvoiceRequestInfo.SaveNew(CurrentInfo.FK_BILL_NO, CurrentInfo);
                                     }
                                     else if (DetailViewModelMode == DetailViewModelMode.Modify)
                                     {
                                         return QuabevoPurchaseInvoiceRequestInfo.SaveEdit(CurrentInfo.FK_BILL_NO, CurrentInfo);
                                     }
                                     return null;
                                 }, x =>
                                        {
                                            _savedSuccess = true;
                                            // Every mode other than New gets the modify message.
                                            string message = LanguageReader.GetValue(DetailViewModelMode == DetailViewModelMode.New ? "Message_NewSuccessfully" : "Message_ModifySuccessfully");
                                            ContainerViewModel.MessagePopUpPanel.Show(message);

                                            // When the container is no longer active the screen
                                            // just closes, and ActionWhenTryClose is not called on
                                            // this path.
                                            if (!ContainerViewModel.IsActive)
                                            {
                                                TryClose();
                                                return;
                                            }
                                            if (ActionWhenTryClose != null)
                                            {
                                                // _savedSuccess was set true just above, so the
                                                // callback receives CurrentInfo; it is cleared next
                                                // so it runs only once.
                                                ActionWhenTryClose(_savedSuccess ? CurrentInfo : null);
                                            }
                                            ActionWhenTryClose = null;
                                            this.TryDeactivate(true);//退出当前ViewModel
                                            ContainerViewModel.CloseSelectionContentControl();//退出ViewModel对应的UserControl
                                        });
        }

        #region 取消
        public override void Cancel()
        {
            // With a container present, CanLeave decides whether the screen may close, and a false
            // result keeps it open.
            if (ContainerViewModel != null && !CanLeave())
            {
                return;
            }

            TryClose(); //退出当前ViewModel
        }
        #endregion
        public void KeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter is marked handled so it goes no further along the routed event path; other
                // keys are left alone.
                e.Handled = true;
            }
        }
    }
}
