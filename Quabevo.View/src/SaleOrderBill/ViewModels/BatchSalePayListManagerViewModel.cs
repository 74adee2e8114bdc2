/*
 * Builds one payment entry for each non-null sale order passed to Show, prefills it with the
 * order's unpaid balance, lets the user edit and validate the entries, and batch-saves those that
 * have an amount. Show must run first: it fills Infos, stores the close callback, prefills amounts
 * and then subscribes to change notifications. HasError clears ErrorControlList and raises
 * DoUpdateSource, so anything listening to that notification can add failing controls before the
 * list is checked. Save stores a success message in returnValue, and CanClose passes that value to
 * the stored callback once the screen really leaves.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Caliburn.Micro;
using Quabevo.View.Interface.SaleOrderBill;
using QuabevoRequestInfo = Quabevo.Data.Entity.QuabevoRequestInfo;

namespace Quabevo.View.SaleOrderBill.ViewModels
{
    public class BatchSalePayListManagerViewModel : ListManagerViewModel<SalePaymentBillInfo>, IBatchSalePayListManagerViewModel
    {
        /// <summary>
        /// Handed to ActionWhenTryClose on close: Save sets it to a success message and Cancel sets
        /// it to null.
        /// </summary>
        private object returnValue;
        protected System.Action<object> ActionWhenTryClose;

        public BatchSalePayListManagerViewModel()
        {
            // Creates an empty, unsorted view only when the base has not created Infos yet, so
            // Show can always add to it.
            if (Infos == null)
            {
                InitInfoCollectionView(new System.Collections.ObjectModel.ObservableCollection<SalePaymentBillInfo>(),
                                       new System.Tuple<string, System.ComponentModel.ListSortDirection>[0]);
            }
            ErrorControlList = new List<DependencyObject>();
        }

        public void CopyAmount()
        {
            decimal notPayAmount;
            foreach (var info in Infos)
            {
                // Unpaid balance: for example, AggregateAmount 100 and PayAmount 30 give 70, while
                // fully paid or overpaid orders (0 or less) get a null Amount, which Save leaves
                // out.
                notPayAmount = info.FkSaleOrderBillInfo.AggregateAmount - info.FkSaleOrderBillInfo.PayAmount;

                if (notPayAmount <= 0)
                    info.Amount = null;
                else info.Amount = notPayAmount;
            }
        }

        public void Show(IList<SaleOrderBillInfo> infos, System.Action<object> actionWhenTryClose)
        {
            infos.Foreach(info =>
                              {
                                  // Null orders are skipped, so Infos can hold fewer entries than
                                  // the list passed in.
                                  if (info == null)
                                      return;
                                  var payInfo = new SalePaymentBillInfo(info);
                                  Infos.Add(payInfo);
                              });

            ActionWhenTryClose = actionWhenTryClose;
            CopyAmount();

            // Subscribing after CopyAmount means the prefilled amounts do not fire the change
            // handlers added here.
            AddSubscribeNotify();
        }

        protected override void AddSubscribeNotify()
        {
            base.AddSubscribeNotify();

            Infos.Foreach(
                info =>
                    {
                        // Any change on an entry runs _hasChangedAction, which marks the screen as
                        // changed.
                        info.SubscribeNotify((s, e) =>
                            {
                                _hasChangedAction.Invoke();
                            }, this);
                    });
        }

        public override void CanClose(System.Action<bool> callback)
        {
            base.CanClose(callback);
            // Nothing below runs unless the base close check decided the screen leaves.
            if (!IsLeave) return;

            HasChanged = false;

            if (ActionWhenTryClose != null)
                ActionWhenTryClose(returnValue);

            // Cleared after one use, so a later close attempt does not call the callback again.
            ActionWhenTryClose = null;
        }

        public bool IsEnableValidate { get; set; }
        public bool DoUpdateSource { get; set; }

        public List<DependencyObject> ErrorControlList { get; set; }

        public bool HasError
        {
            get
            {
                // The first read switches validation on for good, and from then on UpdateSource
                // also raises DoUpdateSource.
                if (!IsEnableValidate)
                {
                    IsEnableValidate = true;
                    NotifyOfPropertyChange(() => IsEnableValidate);
                }

                // The list is emptied before DoUpdateSource is raised, so it only holds controls
                // reported during this check.
                ErrorControlList.Clear();
                DoUpdateSource = true;
                NotifyOfPropertyChange(() => DoUpdateSource);

                if (ErrorControlList.Any())
                {
                    // Only the first control of one of the three editor types gets focus, and
                    // controls of any other type are passed over.
                    foreach (DependencyObject t in ErrorControlList)
                    {
                        if (t is GridAutoCompleteBox)
                        {
                            GridAutoCompleteBox box = t as GridAutoCompleteBox;
                            box.TextBox.Focus();
                            break;
                        }
                        else if (t is AutoCompleteEmailTextBoxEx)
                        {
                            AutoCompleteEmailTextBoxEx box = (AutoCompleteEmailTextBoxEx)t;
                            box.Focus();
                            break;
                        }
                        else if (t is TextBoxEx)
                        {
                            var box = t as TextBoxEx;
                            box.Focus();
                            break;
                        }
                    }
                    if (this.ErrorPopUpPanel != null)
                        ErrorPopUpPanel.Show(ScreenViewModel.GetLanguageValue("Validation_InfoIsWrong"));
                    // Returns true whenever the list is not empty, even if none of its controls
                    // could take focus.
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

            // Marks the event handled when there are errors, and OnAfterValidate runs only when
            // there are none.
            e.Handled = HasError;

            if (e.Handled)
                return false;

            return OnAfterValidate(e);
        }

        /// <summary>
        /// 触发验证之前，需要先执行的操作
        /// </summary>
        protected virtual void OnBeforeValidate()
        {

        }

        protected virtual bool OnAfterValidate(RoutedEventArgs e)
        {
            return true;
        }

        public void Save()
        {
            IsCloseTriggeredBySave = true;
            // Entries whose Amount is null or empty, such as fully paid orders, are not sent.
            var infos = Infos.Where(x => x.Amount.IsNotNullOrEmpty()).ToList();


            this.QuabevoRequest(() => QuabevoRequestInfo.QuabevoSalePaymentRequestInfo.BatchSave(infos),
                             (x) =>
                                 {
                                     // On success the message becomes the value CanClose hands to
                                     // the callback, the sale order list is told its payments
                                     // changed, and the screen closes.
                                     returnValue = GetLanguageValue("Message_NewSuccessfully");
                                     ClassFactory.GetInstance<ISaleOrderBillListManagerViewModel>()
                                         .NotifyPaymentListChanged();
                                     TryClose();
                                 });
        }

        public void Cancel()
        {
            // Clearing the value means the callback receives null after a cancel.
            returnValue = null;
            TryClose();
        }

    }
}
