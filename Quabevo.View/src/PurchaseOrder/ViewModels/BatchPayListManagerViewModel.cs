/*
 * Lets the user enter payment amounts for a batch of purchase orders in one list. Show turns each
 * order into a payment row, keeps a close callback and fills each row with the order's unpaid
 * remainder. HasError validates by clearing ErrorControlList, raising a DoUpdateSource change and
 * then checking the list. Save or Cancel records a result and closes, and CanClose delivers it to
 * the callback.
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
    public class BatchPayListManagerViewModel
        : ListManagerViewModel<PurchasePaymentBillInfo>, IBatchPayListManagerViewModel
    {
        public BatchPayListManagerViewModel()
        {
            // A collection is created only when the base class has not supplied one, so Show
            // always has somewhere to add rows.
            if (Infos == null)
            {
                this.InitInfoCollectionView(new ObservableCollection<PurchasePaymentBillInfo>());
            }

            // Must exist before HasError runs, since that getter clears and reads it each time.
            ErrorControlList = new List<DependencyObject>();
        }

        public void CopyAmount()
        {
            foreach (var info in Infos)
            {
                // With an aggregate of 800 and 300 already paid the row defaults to 500; when
                // payments reach or exceed the aggregate the amount becomes null.
                decimal fixmoney = info.FkPurchaseOrderBillInfo.AggregateAmount - info.FkPurchaseOrderBillInfo.PayAmount;
                if (fixmoney <= 0)
                    info.Amount = null;
                else
                    info.Amount = fixmoney;
            }
        }

        public void Show(IList<PurchaseOrderBillInfo> infos, Action<object> actionWhenTryClose)
        {
            // Existing rows are kept; null entries in the input list are ignored.
            infos.Foreach(info =>
            {
                if (info == null)
                    return;

                var prodInfo = new PurchasePaymentBillInfo(info);
                Infos.Add(prodInfo);
            });

            this.ActionWhenTryClose = actionWhenTryClose;

            // Recomputes amounts for all rows, replacing values the user may have edited.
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
            // Reset before asking the base, so a repeated close attempt does not call the callback
            // again.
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
                // Validation stays enabled once the property has been read, which also lets
                // UpdateSource raise its notification.
                if (!IsEnableValidate)
                {
                    IsEnableValidate = true;
                    NotifyOfPropertyChange(() => IsEnableValidate);
                }

                // Cleared first, so only errors reported during the DoUpdateSource notification
                // are counted.
                ErrorControlList.Clear();
                DoUpdateSource = true;
                NotifyOfPropertyChange(() => DoUpdateSource);

                if (ErrorControlList.Any())
                {
                    // Only the first control of a recognised editor type receives focus; the grid
                    // box passes focus to its inner text box.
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
            // The pass or fail result is dropped; the outcome is visible only through e.Handled.
            IsValidatePassed(e);
        }

        /// <summary>
        /// 执行指定RoutedEventArgs的Validate操作。
        /// </summary>
        protected bool IsValidatePassed(RoutedEventArgs e)
        {
            OnBeforeValidate();

            e.Handled = HasError;
            // A handled event stops here, so OnAfterValidate only runs when no error was found.
            if (e.Handled) return false;

            return OnAfterValidate(e);
        }

        #region 生成单据

        protected virtual void OnBeforeValidate()
        { }

        protected virtual bool OnAfterValidate(RoutedEventArgs e)
        {
            return true;
        }
        #endregion
        #endregion

        public void Save()
        {
            var vm = ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>();
            // Rows with a null or zero amount send no notification; each other row sends one.
            foreach (var prodInfo in Infos)
            {
                if (prodInfo.Amount != null)
                {
                    if (prodInfo.Amount != 0)
                    {
                        vm.NotifyPaymentListChanged();
                    }
                }
            }

            returnValue = "已成功新建。";
            this.TryClose();
        }

        public void Cancel()
        {
            returnValue = null;
            // The callback receives null, meaning nothing was created.
            this.TryClose();
        }
    }
}
