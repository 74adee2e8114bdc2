/*
 * Lists the payments recorded against one purchase order and lets the user add, edit or delete
 * them. Init must run first: it stores the order whose bill number LoadData, New and Modify read,
 * then loads the list. New and Modify build a detail view model, give it a callback, and show it
 * in the purchase-order container. Delete asks for confirmation and then sends the request itself.
 * After a saved detail or a delete, the list is reloaded and the purchase-order list manager is
 * told that payments changed, so both screens stay in step.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.PurchaseOrderBill;

using System.ComponentModel;
using Caliburn.Micro;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    public class PurchasePaymentBillListManagerViewModel : ListManagerViewModel<PurchasePaymentBillInfo>,
                                                    IPurchasePaymentBillListManagerViewModel
    {
        /// <summary>
        /// Set by Init and null until then, so LoadData, New and Modify can use its BillNo only
        /// after Init has run.
        /// </summary>
        private PurchaseOrderBillInfo _orderBillInfo;

        public override string DisplayName
        {
            // The title is looked up in the language table under the "Payment" key on every read,
            // so the value the setter passes to the base is never returned here.
            get { return ScreenViewModel.GetLanguageValue("Payment"); }
            set { base.DisplayName = value; }
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                // Resolved from the class factory on every access rather than stored, so detail
                // views open inside the purchase-order container.
                return ClassFactory.GetInstance<IContainerPurchaseOrderBillManagerViewModel>();
            }
        }

        public void Init(PurchaseOrderBillInfo billInfo)
        {
            _orderBillInfo = billInfo;

            LoadData();
        }

        /// <summary>
        /// Requests the payments for the stored order's bill number. In the response callback, the
        /// returned Infos are wrapped in a new observable collection and passed to
        /// InitInfoCollectionView, which replaces the displayed data.
        /// </summary>
        public void LoadData()
        {
            this.QuabevoRequest(
                () => QuabevoPurchasePaymentRequestInfo.GetList(_orderBillInfo.BillNo),
                x => x.SaftyInvoke<QuabevoPurchasePaymentListResponse>(
                           quabevoResponse =>
                           InitInfoCollectionView(new ObservableCollection<PurchasePaymentBillInfo>(quabevoResponse.Infos))));
        }

        [AuthorityAttribute(Module = ModuleAuthority.Write)]
        public override void New()
        {
            // The new payment is built from the current order, so it starts out linked to that
            // order.
            var info = new PurchasePaymentBillInfo(_orderBillInfo);

            var itemViewModel = ClassFactory.GetInstance<IPurchasePaymentBillDetailViewModel>();
            itemViewModel.DetailViewModelMode = DetailViewModelMode.New;
            // The callback reloads only when the detail view returns a PurchasePaymentBillInfo;
            // any other object, null included, leaves both this list and the order screen as they
            // are.
            itemViewModel.Init(info, obj =>
            {
                var result = obj as PurchasePaymentBillInfo;
                if (result == null)
                {
                    return;
                }

                LoadData();

                // Tells the order list that this order's payments changed, so it can refresh
                // whatever it shows from them.
                ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>().NotifyPaymentListChanged();
            });

            ContainerViewModel.ActivateItem2(itemViewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }

        [AuthorityAttribute(Module = ModuleAuthority.Write)]
        public override void Modify()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }

            // Payments marked IsWebData are not edited here; a dialog is shown instead, and Delete
            // applies the same rule.
            if (currentInfo.IsWebData)
            {
                WebMessageDialogView.ShowDialogEx();
                return;
            }

            // Fetches the full record by order bill number and payment id before opening the
            // editor, instead of editing the list row directly.
            this.QuabevoRequest(
                () => QuabevoPurchasePaymentRequestInfo.GetDetail(this._orderBillInfo.BillNo, currentInfo.Id),
                x => x.SaftyInvoke<QuabevoPurchasePaymentDetailResponse>(
                           quabevoResponse =>
                               {
                                   var itemViewModel = ClassFactory.GetInstance<IPurchasePaymentBillDetailViewModel>();
                                   itemViewModel.DetailViewModelMode = DetailViewModelMode.Modify;
                                   itemViewModel.Init(quabevoResponse.Info, obj =>
                                   {
                                       var result = obj as PurchasePaymentBillInfo;
                                       if (result == null)
                                       {
                                           return;
                                       }

                                       LoadData();

                                       ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>()
                                                     .NotifyPaymentListChanged();
                                   });

                                   ActivateItem(itemViewModel);

                                   ContainerViewModel.ActivateItem2(itemViewModel);

                                   ContainerViewModel.OpenSelectionContentControl();
                               }));
        }

        [AuthorityAttribute(Module = ModuleAuthority.Delete)]
        public override void Delete()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }

            if (currentInfo.IsWebData)
            {
                WebMessageDialogView.ShowDialogEx();
                return;
            }

            // Returns without deleting when the user answers No.
            if (MessageDialogView.ShowWarning(this.SelfView, "Message_ConfirmDelete?")
               == MessageDialogResult.No)
            {
                return;
            }

            // The delete request uses the payment's own FK_BILL_NO and Id. Its callback shows a
            // success popup, reloads the list and notifies the order list.
            this.QuabevoRequest(
                () => QuabevoPurchasePaymentRequestInfo.Delete(currentInfo.FK_BILL_NO, currentInfo.Id),
                x =>
                    {
                        ContainerViewModel.MessagePopUpPanel.Show("Message_DeleteSuccessfully");

                        LoadData();

                        ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>()
                                       .NotifyPaymentListChanged();
                    });
        }
    }
}
