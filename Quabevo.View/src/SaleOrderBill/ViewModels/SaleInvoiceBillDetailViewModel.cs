/*
 * Detail screen for one sale invoice inside the sale order container. New mode takes its record
 * from AnotherInfo; modify mode loads through the base; both then subscribe to change
 * notifications. OnSave sends SaveNew or SaveEdit keyed by FK_BILL_NO. On success it shows a
 * message. It then either closes, when the container is inactive, or reports the saved record to
 * ActionWhenTryClose, deactivates, and closes the container's selection content.
 */
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.SaleOrderBill;
using Caliburn.Micro;

namespace Quabevo.View.SaleOrderBill.ViewModels
{
    public class SaleInvoiceBillDetailViewModel : DetailViewModel<SaleInvoiceBillInfo>, ISaleInvoiceBillDetailViewModel
    {
        #region Implementation ScreenViewModel

        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerSaleOrderBillManagerViewModel>(); }
        }

        protected override void OnInitialize()
        {
            DisplayName = GetLanguageValue("MakeInvoice");
            base.OnInitialize();
        }

        public override void LoadNewInfo()
        {
            // CurrentInfo is set before base.LoadNewInfo runs. If AnotherInfo is not a
            // SaleInvoiceBillInfo, the as-cast yields null.
            CurrentInfo = AnotherInfo as SaleInvoiceBillInfo;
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
                                 if (DetailViewModelMode == DetailViewModelMode.New) return QuabevoSaleInvoiceRequestInfo.SaveNew(CurrentInfo.FK_BILL_NO, CurrentInfo);
                                 if (DetailViewModelMode == DetailViewModelMode.Modify) return QuabevoSaleInvoiceRequestInfo.SaveEdit(CurrentInfo.FK_BILL_NO, CurrentInfo);
                                 return null;
                             }, x =>
                                {
                                    // This flag is set before it is read below, so the callback
                                    // here always receives CurrentInfo.
                                    _savedSuccess = true;
                                    string message = LanguageReader.GetValue(DetailViewModelMode == DetailViewModelMode.New ? "Message_NewSuccessfully" : "Message_ModifySuccessfully");
                                    ContainerViewModel.MessagePopUpPanel.Show(message);
                                    // When the container is inactive, the screen closes without
                                    // calling ActionWhenTryClose, and the callback is left set.
                                    if (!ContainerViewModel.IsActive)
                                    {
                                        TryClose();
                                        return;
                                    }
                                    if (ActionWhenTryClose != null)
                                    {
                                        ActionWhenTryClose(_savedSuccess ? (object)CurrentInfo : null);
                                    }
                                    // The callback is cleared so it fires only once.
                                    ActionWhenTryClose = null;
                                    this.TryDeactivate(true);

                                    ContainerViewModel.CloseSelectionContentControl();
                                });
        }

        public override void Cancel()
        {
            // CanLeave is consulted only when a container exists; if it returns false, the screen
            // stays open.
            if (ContainerViewModel != null)
            {
                if (!CanLeave())
                {
                    return;
                }
            }

            TryClose();
        }

        #endregion

        public void KeyDown(KeyEventArgs e)
        {
            // Enter is marked handled, so other handlers of this routed event treat it as already
            // processed.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }
    }
}
