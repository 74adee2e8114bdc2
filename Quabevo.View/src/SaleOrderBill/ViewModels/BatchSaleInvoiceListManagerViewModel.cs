/*
 * Edits invoice amounts for several sale orders at once and returns a result to the caller on
 * close. Show wraps each non-null order in a SaleInvoiceBillInfo, prefills each amount with the
 * order's uninvoiced remainder, and then subscribes to row changes. Save sends only the rows that
 * have an amount, in one batch request. On success it stores a message in returnValue and closes.
 * CanClose then passes that value to the callback given to Show. HasError switches validation on
 * and asks bound controls to refresh through DoUpdateSource before it checks ErrorControlList.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.SaleOrderBill;
using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent;

namespace Quabevo.View.SaleOrderBill.ViewModels
{
    public class BatchSaleInvoiceListManagerViewModel : ListManagerViewModel<SaleInvoiceBillInfo>, IBatchSaleInvoiceListManagerViewModel
    {
        /// <summary>
        /// Infos is only created here when the base has not created it already. ErrorControlList
        /// starts empty so that HasError can clear it on every check.
        /// </summary>
        public BatchSaleInvoiceListManagerViewModel()
        {
            if (Infos == null)
            {
                InitInfoCollectionView(new ObservableCollection<SaleInvoiceBillInfo>());
            }
            ErrorControlList = new List<DependencyObject>();
        }

        /// <summary>
        /// Remainder is AggregateAmount minus InvoiceAmount. For example, 500 - 200 gives 300. A
        /// remainder of 0 or below sets Amount to null, and Save later leaves that row out.
        /// </summary>
        public void CopyAmount()
        {
            foreach (var info in Infos)
            {
                var leftAmount = info.FkSaleOrderBillInfo.AggregateAmount - info.FkSaleOrderBillInfo.InvoiceAmount;
                if (leftAmount <= 0)
                {
                    info.Amount = null;
                    continue;
                }
                info.Amount = leftAmount;
            }
        }

        /// <summary>
        /// 显示开票视图
        /// </summary>
        /// <param name="infos"></param>
        /// <param name="actionWhenTryClose"></param>
        public void Show(IList<SaleOrderBillInfo> infos, Action<object> actionWhenTryClose)
        {
            // A null order is skipped; the return only ends the lambda for that one item.
            infos.Foreach(info =>
            {
                if (info == null)
                {
                    return;
                }
                var saleInvoiceInfo = new SaleInvoiceBillInfo(info);
                Infos.Add(saleInvoiceInfo);
            });
            ActionWhenTryClose = actionWhenTryClose;
            // Amounts are filled in before the change subscriptions exist, so the prefill is not
            // reported as a user change.
            CopyAmount();
            AddSubscribeNotify();
        }

        protected override void AddSubscribeNotify()
        {
            base.AddSubscribeNotify();
            Infos.Foreach(info =>
            {
                // Any property change on any row invokes _hasChangedAction.
                info.SubscribeNotify((s, e) => _hasChangedAction(), this);
            });
        }

        #region Validate

        /// <summary>
        /// If IsLeave is false, the screen stays open and the callback is not called. Otherwise the
        /// callback runs once with returnValue and is then cleared, so a later close does not call
        /// it again.
        /// </summary>
        public override void CanClose(Action<bool> callback)
        {
            base.CanClose(callback);

            if (!IsLeave)
            {
                return;
            }

            HasChanged = false;

            if (ActionWhenTryClose != null)
            {
                ActionWhenTryClose(returnValue);
            }
            ActionWhenTryClose = null;
        }

        /// <summary>
        /// 启用表单验证
        /// </summary>
        /// <remarks>INotifyDataErrorInfo不支持Required属性，所以采用Rule进行验证</remarks>
        public bool IsEnableValidate { get; set; }

        /// <summary>
        /// 更新DataGridView绑定(解决保存后，在编辑DataGridView不会立刻进行验证问题)
        /// </summary>
        public bool DoUpdateSource { get; set; }

        public List<DependencyObject> ErrorControlList { get; set; }

        /// <summary>
        /// 表单是否有验证错误
        /// </summary>
        public bool HasError
        {
            // This getter has side effects: the first read turns validation on and announces it to
            // the view.
            get
            {
                if (!IsEnableValidate)
                {
                    IsEnableValidate = true;
                    NotifyOfPropertyChange(() => IsEnableValidate);
                }

                // The list is cleared before the refresh notification, so only entries added by
                // handlers of DoUpdateSource during this read count as errors.
                ErrorControlList.Clear();
                DoUpdateSource = true;
                NotifyOfPropertyChange(() => DoUpdateSource);

                if (ErrorControlList.Any())
                {
                    //焦点定位到错误行第一列
                    foreach (var errorControl in ErrorControlList)
                    {
                        if (errorControl is GridAutoCompleteBox)
                        {
                            var errorControlEx = errorControl as GridAutoCompleteBox;
                            errorControlEx.TextBox.Focus();
                            break;
                        }
                        if (errorControl is AutoCompleteEmailTextBoxEx)
                        {
                            var errorControlEx = errorControl as AutoCompleteEmailTextBoxEx;
                            errorControlEx.Focus();
                            break;
                        }
                        if (errorControl is TextBoxEx)
                        {
                            var errorControlEx = errorControl as TextBoxEx;
                            errorControlEx.Focus();
                            break;
                        }
                    }
                    // The result is still true when no popup panel is set.
                    if (ErrorPopUpPanel != null)
                    {
                        ErrorPopUpPanel.Show("Validation_InfoIsWrong");
                    }
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Update Data
        /// </summary>
        public void UpdateSource()
        {
            // Bindings are refreshed only after HasError has enabled validation at least once.
            if (IsEnableValidate)
            {
                NotifyOfPropertyChange(() => DoUpdateSource);
            }
        }

        /// <summary>
        /// 调用验证
        /// </summary>
        public void Validate(RoutedEventArgs e)
        {
            IsValidatePassed(e);
        }

        /// <summary>
        /// 检查验证是否通过
        /// </summary>
        protected bool IsValidatePassed(RoutedEventArgs e)
        {
            OnBeforeValidate();
            // When validation fails, the event is marked handled and OnAfterValidate is not
            // called.
            e.Handled = HasError;
            //如果有失败的验证则不进行保存操作
            if (e.Handled)
            {
                return false;
            }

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

        #region "Action & Command"

        /// <summary>
        /// Null after Cancel, or the success message after a successful Save; CanClose hands it to
        /// the callback.
        /// </summary>
        object returnValue;
        protected Action<object> ActionWhenTryClose;

        public void Save()
        {
            IsCloseTriggeredBySave = true;
            // Rows whose Amount is null or empty, including those nulled by CopyAmount, are not
            // sent.
            var infos = Infos.Where(x => x.Amount.IsNotNullOrEmpty()).ToList();
            this.QuabevoRequest(() => QuabevoSaleInvoiceRequestInfo.BatchSave(infos), x =>
            {
                // The message is stored before TryClose so that CanClose can pass it on.
                returnValue = GetLanguageValue("Message_NewSuccessfully");
                ClassFactory.GetInstance<ISaleOrderBillListManagerViewModel>().NotifyPaymentListChanged();
                TryClose();
            });
        }

        public void Cancel()
        {
            // Cancel clears any earlier value so the callback receives null.
            returnValue = null;
            TryClose();
        }

        #endregion
    }
}
