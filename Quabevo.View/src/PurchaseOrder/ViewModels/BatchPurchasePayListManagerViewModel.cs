/*
 * Opens a batch payment screen with one payment row per selected purchase order, each pre-filled
 * with the amount still unpaid. Rows with an amount are saved in a single batch request. Show
 * fills the rows, stores the caller's callback, computes amounts and then subscribes to row
 * changes. Closing through Save or Cancel reaches CanClose, which gives returnValue to that
 * callback once the screen actually leaves. Validation state lives in IsEnableValidate,
 * DoUpdateSource and ErrorControlList.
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
    public class BatchPurchasePayListManagerViewModel : ListManagerViewModel<PurchasePaymentBillInfo>, IBatchPurchasePayListManagerViewModel
    {
        public BatchPurchasePayListManagerViewModel()
        {
            // Infos is only initialized here if the base class left it null.
            if (Infos == null)
            {
                InitInfoCollectionView(new ObservableCollection<PurchasePaymentBillInfo>());
            }
            // Created up front because HasError clears it unconditionally.
            ErrorControlList = new List<DependencyObject>();
        }

        /// <summary>
        /// Stays null unless Save succeeds, which sets it to the localized success message;
        /// CanClose forwards it to the callback.
        /// </summary>
        private object returnValue;
        protected Action<object> ActionWhenTryClose;

        public void CopyAmount()
        {
            foreach (var info in Infos)
            {
                // Unpaid remainder: an aggregate of 800 with 300 paid gives 500 as the row's
                // Amount; 800 with 900 paid gives -100, so Amount becomes null.
                var dif = info.FkPurchaseOrderBillInfo.AggregateAmount - info.FkPurchaseOrderBillInfo.PayAmount;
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

        #region Implementation of IBatchPurchasePayListManagerViewModel

        public void Show(IList<PurchaseOrderBillInfo> infos, Action<object> actionWhenTryClose)
        {
            // Null orders are ignored, and each new row is added after any existing ones.
            infos.Foreach(info =>
            {
                if (info == null)
                    return;
                var monthlyBalanceBillInfo = new PurchasePaymentBillInfo(info);
                Infos.Add(monthlyBalanceBillInfo);
            });
            ActionWhenTryClose = actionWhenTryClose;
            // Amounts are computed before AddSubscribeNotify attaches the row handlers, so those
            // handlers do not see these assignments.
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
                // Any notification raised by a row calls _hasChangedAction.
                info.SubscribeNotify((s, e) => { _hasChangedAction(); }, this);
            });
        }



        #endregion

        #region Override of ScreenViewModel

        public override void CanClose(Action<bool> callback)
        {
            base.CanClose(callback);
            // The rest runs only when the base has decided the screen is leaving. The callback is
            // then dropped, so it fires at most once per Show.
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
                // Validation turns on at the first HasError check, after which UpdateSource also
                // raises notifications.
                if (!IsEnableValidate)
                {
                    IsEnableValidate = true;
                    NotifyOfPropertyChange(() => IsEnableValidate);
                }
                // The list is cleared before DoUpdateSource is announced. It can hold controls at
                // the check below only if notification handlers add them synchronously.
                ErrorControlList.Clear();
                DoUpdateSource = true;
                NotifyOfPropertyChange(() => DoUpdateSource);
                if (ErrorControlList.Any())
                {
                    // Only the first control of a recognized type receives focus; unrecognized
                    // types are skipped.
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
            // A failed check marks the routed event handled and returns before OnAfterValidate;
            // Validate ignores the returned value.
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
            // Rows left with a null or empty Amount are not sent, such as fully paid orders whose
            // amount the user did not fill in.
            var infos = Infos.Where(x => x.Amount.IsNotNullOrEmpty()).ToList();
            // After a successful save the purchase order list manager is notified and the screen
            // closes, so CanClose hands the message to the caller.
            this.QuabevoRequest(() => QuabevoPurchasePaymentRequestInfo.BatchSave(infos), x =>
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
            // This makes the callback run with null when the screen closes.
            returnValue = null; 
            TryClose();
        }
        #endregion

    }
}
