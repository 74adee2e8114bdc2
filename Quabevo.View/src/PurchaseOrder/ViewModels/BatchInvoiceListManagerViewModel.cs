/*
 * Lets the user enter invoice amounts for a batch of purchase orders in one list. Show wraps each
 * order in an invoice row, keeps a close callback and pre-fills every row with the order's
 * uninvoiced remainder. HasError runs validation by clearing ErrorControlList, raising a
 * DoUpdateSource change and then reading the list. Save or Cancel sets returnValue and closes, and
 * CanClose hands that value to the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Data.Entity;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Behaviors;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    public class BatchInvoiceListManagerViewModel
        : ListManagerViewModel<PurchaseInvoiceBillInfo>, IBatchInvoiceListManagerViewModel
    {
        public BatchInvoiceListManagerViewModel()
        {
            // The base class may already hold a collection; an empty one is created only when it
            // does not, so Show can always add rows.
            if (Infos == null)
            {
                this.InitInfoCollectionView(new ObservableCollection<PurchaseInvoiceBillInfo>());
            }

            // HasError clears and reads this list on every call, so it must exist before the first
            // validation.
            ErrorControlList = new List<DependencyObject>();
        }

        public void CopyAmount()
        {
            // Covers every row in Infos, including rows from an earlier Show call, and overwrites
            // any amount already entered.
            foreach (var info in Infos)
            {
                // An aggregate of 1000 with 400 invoiced gives 600 as the default amount; with
                // 1000 or more invoiced the remainder is not positive and the amount is left
                // empty.
                decimal fixmoney = info.FkPurchaseOrderBillInfo.AggregateAmount - info.FkPurchaseOrderBillInfo.InvoiceAmount;
                if (fixmoney <= 0)
                    info.Amount = null;
                else
                    info.Amount = fixmoney;
            }
        }

        public void Show(IList<PurchaseOrderBillInfo> infos, Action<object> actionWhenTryClose)
        {
            // Rows are appended to the existing ones; null orders are skipped.
            infos.Foreach(info =>
                {
                    if (info == null)
                        return;

                    var prodInfo = new PurchaseInvoiceBillInfo(info);
                    Infos.Add(prodInfo);
                });

            this.ActionWhenTryClose = actionWhenTryClose;

            // Runs after the rows are added so the new rows get their default amounts.
            this.CopyAmount();
        }

        protected Action<object> ActionWhenTryClose;
        object returnValue;
        public override void CanClose(Action<bool> callback)
        {
            if (this.ActionWhenTryClose != null)
            {
                this.ActionWhenTryClose(this.returnValue);
            }
            // Cleared whatever the base decides, so the callback fires at most once even if
            // closing is attempted again.
            this.ActionWhenTryClose = null;
            base.CanClose(callback);
        }

        #region ViewModel感知

        public bool IsEnableValidate { get; set; }

        public bool DoUpdateSource { get; set; }

        public List<DependencyObject> ErrorControlList { get; set; }

        /// <summary>
        /// 获取一个值，该值指示在界面上是否有错误。
        /// </summary>
        /// <value>
        ///     如果界面中原本存在的控件拥有<c>true</c>根<c>AutoValidate</c>属性的，并且控件存在错误消息提示，那么返回<c>true</c>，否则返回<c>false</c>。
        ///     如果界面中结合的控件存在错误提示消息，并且控件拥有<c>true</c>根<c>ValidateAfterBind</c>附加属性，那么返回true，否则返回<c>false</c>
        /// </value>
        public bool HasError
        {
            get
            {
                // The first read switches validation on permanently; after that UpdateSource also
                // raises its notification.
                if (!IsEnableValidate)
                {
                    IsEnableValidate = true;
                    NotifyOfPropertyChange(() => IsEnableValidate);
                }

                // Emptied before the notification, so only controls that report an error while
                // that notification is handled count toward the result.
                ErrorControlList.Clear();
                DoUpdateSource = true;
                NotifyOfPropertyChange(() => DoUpdateSource);

                if (ErrorControlList.Any())
                {
                    // Focus goes to the first control of one of the three known editor types; for
                    // the grid box it goes to its inner text box.
                    foreach (DependencyObject control in ErrorControlList)
                    {
                        #region MyRegion

                        if (control is GridAutoCompleteBox)
                        {
                            var autoCompleteBoxEx = control as GridAutoCompleteBox;
                            autoCompleteBoxEx.TextBox.Focus();
                            break;
                        }

                        if (control is AutoCompleteEmailTextBoxEx)
                        {
                            var autoCompleteBoxEx = (AutoCompleteEmailTextBoxEx)control;
                            autoCompleteBoxEx.Focus();
                            break;
                        }

                        if (control is TextBoxEx)
                        {
                            var autoCompleteBoxEx = control as TextBoxEx;
                            autoCompleteBoxEx.Focus();
                            break;
                        }

                        #endregion MyRegion
                    }

                    if (ErrorPopUpPanel != null)
                        ErrorPopUpPanel.Show(@"Validation_InfoIsWrong");

                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// 更新绑定源
        /// </summary>
        public void UpdateSource()
        {
            if (IsEnableValidate)
            {
                this.NotifyOfPropertyChange(() => DoUpdateSource);
            }
        }

        /// <summary>
        /// 验证指定操作
        /// </summary>
        public void Validate(RoutedEventArgs e)
        {
            IsValidatePassed(e);
        }

        /// <summary>
        /// 执行指定RoutedEventArgs的Validate操作。
        /// </summary>
        protected bool IsValidatePassed(RoutedEventArgs e)
        {
            OnBeforeValidate();

            // On error the event is marked handled and OnAfterValidate is not reached.
            e.Handled = HasError;
            if (e.Handled) return false;

            return OnAfterValidate(e);
        }

        #region 生成单据

        protected virtual void OnBeforeValidate()
        { }

        /// <summary>
        /// Runs only when no error was found and supplies the final result, true unless a derived
        /// class overrides it.
        /// </summary>
        protected virtual bool OnAfterValidate(RoutedEventArgs e)
        {
            return true;
        }
        #endregion
        #endregion

        public void Save()
        {
            var vm = ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>();
            // Empty or zero rows are skipped; only rows with a real amount notify the order list.
            foreach (var prodInfo in Infos)
            {
                if (prodInfo.Amount != null)
                {
                    if (prodInfo.Amount != 0)
                    {
                        vm.NotifyInvoiceListChanged();
                    }
                }
            }

            returnValue = "已成功新建。";
            // Closing leads to CanClose, which passes this message to the callback; Cancel passes
            // null instead.
            this.TryClose();
        }

        public void Cancel()
        {
            returnValue = null;
            this.TryClose();
        }
    }


}
