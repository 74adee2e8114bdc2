/*
 * Builds one invoice row per selected purchase order, pre-fills each row with the amount still
 * uninvoiced, and posts every row that has an amount in one batch request. Show adds the rows,
 * keeps the caller's callback, fills the amounts and only then attaches change tracking. Save and
 * Cancel both end in TryClose, and CanClose passes returnValue to that callback once the screen
 * really leaves. HasError runs validation through DoUpdateSource notifications and
 * ErrorControlList.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Common;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;
using System.Windows;
using Quabevo.View.Interface;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Core.ViewModelComponent;


namespace Quabevo.View.PurchaseOrder.ViewModels
{
    public class BatchPurchaseInvoiceListManagerViewModel : ListManagerViewModel<PurchaseInvoiceBillInfo>, IBatchPurchaseInvoiceListManagerViewModel
    {
        public BatchPurchaseInvoiceListManagerViewModel()
        {
            // The base class may already have created Infos; a fresh observable collection is set
            // up only when it has not.
            if (Infos == null)
            {
                InitInfoCollectionView(new ObservableCollection<PurchaseInvoiceBillInfo>());
            }
            // HasError calls Clear on this list, so it must exist before any validation runs.
            ErrorControlList = new List<DependencyObject>();
        }

        /// <summary>
        /// Null by default and after Cancel, the localized success message after Save; handed to
        /// ActionWhenTryClose in CanClose.
        /// </summary>
        private object returnValue;
        protected Action<object> ActionWhenTryClose;

        public void CopyAmount()
        {
            foreach (var info in Infos)
            {
                // Uninvoiced remainder: an aggregate of 1000 with 400 invoiced gives 600, which
                // becomes Amount; 1000 with 1000 gives 0, so Amount is cleared.
                var dif = info.FkPurchaseOrderBillInfo.AggregateAmount - info.FkPurchaseOrderBillInfo.InvoiceAmount;
                if (dif <= 0)
                {
                    info.Amount = null;
                }
                else
                {
                    info.Amount = dif;
                }
            }
        }

        #region Implementation of IBatchPurchaseInvoiceListManagerViewModel

        public void Show(IList<PurchaseOrderBillInfo> infos, Action<object> actionWhenTryClose)
        {
            // Null entries are skipped, and rows are appended to whatever Infos already holds.
            infos.Foreach(info =>
            {
                if (info == null)
                    return;
                var monthlyBalanceBillInfo = new PurchaseInvoiceBillInfo(info);
                Infos.Add(monthlyBalanceBillInfo);
            });
            ActionWhenTryClose = actionWhenTryClose;
            // The pre-filled amounts are set before the per-row subscriptions below are attached,
            // so they cannot reach _hasChangedAction through them.
            CopyAmount();
            AddSubscribeNotify();
        }


        #endregion
        #region Implementation of IListManagerViewModel

        protected override void AddSubscribeNotify()
        {
            base.AddSubscribeNotify();
            Infos.Foreach(info =>
            {
                // Any notification from a row runs _hasChangedAction.
                info.SubscribeNotify((s, e) => { _hasChangedAction(); }, this);
            });
        }



        #endregion

        #region Override of ScreenViewModel

        public override void CanClose(Action<bool> callback)
        {
            base.CanClose(callback);
            // Nothing below runs unless the base decided the screen is leaving. The callback is
            // cleared after one call so that a later close cannot fire it again.
            if (!IsLeave)
                return;
            HasChanged = false;
            if (ActionWhenTryClose != null)
            {
                ActionWhenTryClose(returnValue);
            }
            ActionWhenTryClose = null;
        }

        #endregion

        #region Implementation of IScreenViewModelValidator

        public bool IsEnableValidate { get; set; }

        public bool DoUpdateSource { get; set; }

        public List<DependencyObject> ErrorControlList { get; set; }

        public bool HasError
        {
            get
            {
                // The first HasError call switches validation on, which also lets UpdateSource
                // start raising notifications.
                if (!IsEnableValidate)
                {
                    IsEnableValidate = true;
                    NotifyOfPropertyChange(() => IsEnableValidate);
                }
                // The list is emptied and then DoUpdateSource is announced. It can be non-empty at
                // the check below only if handlers of that notification add controls during the
                // call.
                ErrorControlList.Clear();
                DoUpdateSource = true;
                NotifyOfPropertyChange(() => DoUpdateSource);
                if (ErrorControlList.Any())
                {
                    // Focus goes to the first control of a handled type and the loop stops;
                    // controls of other types are passed over.
                    foreach (var errorControl in ErrorControlList)
                    {
                        if (errorControl is GridAutoCompleteBox)
                        {
                            var controlEx = errorControl as GridAutoCompleteBox;
                            controlEx.TextBox.Focus();
                            break;
                        }
                        if (errorControl is AutoCompleteEmailTextBoxEx)
                        {
                            var controlEx = errorControl as AutoCompleteEmailTextBoxEx;
                            controlEx.Focus();
                            break;
                        }
                        if (errorControl is TextBoxEx)
                        {
                            var controlEx = errorControl as TextBoxEx;
                            controlEx.Focus();
                            break;
                        }
                    }
                    if (ErrorPopUpPanel != null)
                        ErrorPopUpPanel.Show("Validation_InfoIsWrong");
                    return true;
                }
                return false;
            }
        }

        public void UpdateSource()
        {
            if (IsEnableValidate)
                NotifyOfPropertyChange(() => DoUpdateSource);
        }

        public void Validate(RoutedEventArgs e)
        {
            IsValidatePassed(e);
        }

        protected bool IsValidatePassed(RoutedEventArgs e)
        {
            OnBeforeValidate();
            // When there are errors, the routed event is marked handled and OnAfterValidate is
            // skipped; Validate discards the result.
            e.Handled = HasError;
            if (e.Handled)
                return false;
            return OnAfterValidate(e);
        }

        protected virtual void OnBeforeValidate()
        {
        }

        protected virtual bool OnAfterValidate(RoutedEventArgs e)
        {
            return true;
        }

        #endregion

        #region 保存

        public void Save()
        {
            IsCloseTriggeredBySave = true;
            // Rows whose Amount is null or empty are left out of the batch. These include rows
            // that CopyAmount cleared and the user left blank.
            var infos = Infos.Where(x => x.Amount.IsNotNullOrEmpty()).ToList();
            // On success the purchase order list manager is told its payment list changed, and the
            // screen closes so CanClose delivers the message.
            this.QuabevoRequest(() => QuabevoPurchaseInvoiceRequestInfo.BatchSave(infos), x =>
            {
                returnValue = GetLanguageValue("Message_NewSuccessfully");
                ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>().NotifyPaymentListChanged();
                TryClose();
            });

        }
        #endregion

        #region 取消
        public void Cancel()
        {
            // Clearing this makes the callback in CanClose receive null.
            returnValue = null;
            TryClose();
        }
        #endregion

    }
}
