/*
 * Drives a dialog that turns several purchase orders into warehouse-entry bills in one batch.
 * Initial sends the order numbers to the server and fills Infos with the returned bills. It then
 * prefills each row's entry quantity and picks the main store room, and AddSubscribeNotify ties
 * row changes to change tracking. Save recomputes every row's amount and submits all bills with
 * the chosen store room. On success it closes, and CanClose hands a message to the callback
 * registered through SetClosedAction. HasError and IsValidatePassed run validation through
 * ErrorControlList and the DoUpdateSource notification.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Linq;
using System.Windows.Input;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.PurchaseOrder;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    using Quabevo.Data.Service;

    public class BatchEnterWarehouseListManagerViewModel : ListManagerViewModel<PurchaseEnterWarehouseBillInfo>,
       IBatchEnterWarehouseListManagerViewModel
    {
        private ObservableCollection<StoreRoomInfo> _storeRoomInfoDataSource =
        new ObservableCollection<StoreRoomInfo>();

        /// <summary>
        /// Result handed to the close callback; it stays null unless Save succeeds, and Cancel
        /// resets it.
        /// </summary>
        private object returnValue = null;
        private StoreRoomInfo _storeRoomInfosSelected;
        /// <summary>
        /// Value-added service state from the server; when null or expired, PreviewChangeStoreRoom
        /// blocks store-room changes.
        /// </summary>
        private StoreRoomVipInfo _storeRoomVipInfo;

        public BatchEnterWarehouseListManagerViewModel()
        {
            // Guarantees Infos exists before Initial adds the returned bills to it.
            if (Infos == null)
            {
                InitInfoCollectionView(new ObservableCollection<PurchaseEnterWarehouseBillInfo>());
            }
            this.ErrorControlList = new List<System.Windows.DependencyObject>();
        }

        public void Initial(IList<PurchaseOrderBillInfo> sourceBillInfos)
        {
            var codes = sourceBillInfos.Select(x => x.BillNo).ToList();
            this.QuabevoRequest(() =>
            {
               var quabevoResponse= QuabevoPurchaseOrderRequestInfo.WillBatchEnter(codes);
                // A business failure closes the dialog from inside the request, but the response
                // is still returned to the result handler below.
                if (quabevoResponse.ReturnCode == ResponseReturnCode.BizFail)
                {
                    TryClose();
                }
                return quabevoResponse;
            },
                x =>
                {
                    // Runs only when the result is of the batch-list response type.
                    x.SaftyInvoke<QuabevoBatchEnterWarehouseListResponse>(quabevoResponse =>
                     {
                         quabevoResponse.Infos.Foreach(bill => this.Infos.Add(bill));
                         // Prefills quantities before the row subscriptions below are attached, so
                         // these writes are not reported as changes by them.
                         this.CopyQuality();
                         this._storeRoomVipInfo = quabevoResponse.StoreRoomVipInfo;
                         this.StoreRoomInfoDataSource = new ObservableCollection<StoreRoomInfo>(quabevoResponse.StoreRoomInfos);
                         // Set through the field rather than the property, so picking the default
                         // does not mark the dialog as changed; null when no room has IsMain.
                         this._storeRoomInfosSelected =
                             StoreRoomInfoDataSource.FirstOrDefault(s => s.IsMain);
                         AddSubscribeNotify();
                     });
                });
        }

        protected override void AddSubscribeNotify()
        {
            base.AddSubscribeNotify();
            Infos.Foreach(billInfo =>
            {
                if (billInfo.UIProdInfos != null)
                {
                    billInfo.UIProdInfos.Foreach(
                        info =>
                        info.SubscribeNotify(
                            (s, e) =>
                            {
                                // Any property change on a row marks the dialog as changed.
                                this._hasChangedAction();
                            }, this));
                }
            });
            // Raises the selection change that the field write in Initial skipped.
            NotifyOfPropertyChange(() => StoreRoomInfosSelected);
        }

        private void CopyQuality()
        {
            foreach (PurchaseEnterWarehouseBillInfo billInfo in Infos)
            {
                if (billInfo.UIProdInfos != null)
                {
                    foreach (ProdInfoOfEnterWarehouse info in billInfo.UIProdInfos)
                    {
                        // Prefill rule: a pending quantity of 5 becomes 5, 0 becomes null (left
                        // empty), and null stays null.
                        info.EnterQuantity = ((info.NeedEnterWarehouseQty == 0) && (info.NeedEnterWarehouseQty != null)) ? null : info.NeedEnterWarehouseQty;
                    }
                }
            }
        }

        protected System.Action<object> ActionWhenTryClose;
        public void SetClosedAction(System.Action<object> actionWhenTryClose)
        {
            ActionWhenTryClose = actionWhenTryClose;
        }

        public override void CanClose(System.Action<bool> callback)
        {
            base.CanClose(callback);
            // The base decides first; the close goes ahead only when it has set IsLeave.
            if (!this.IsLeave)
            {
                return;
            }
            HasChanged = false;
            if (ActionWhenTryClose != null)
            {
                ActionWhenTryClose.Invoke(returnValue);
            }
            // Cleared after use so a registered callback fires at most once.
            ActionWhenTryClose = null;
        }

        #region  验证相关
        public bool IsEnableValidate { get; set; }
        public bool DoUpdateSource { get; set; }

        public List<DependencyObject> ErrorControlList { get; set; }
        public bool HasError
        {
            get
            {
                // The first check turns validation on for good, so later UpdateSource calls take
                // effect.
                if (!this.IsEnableValidate)
                {
                    this.IsEnableValidate = true;
                    NotifyOfPropertyChange(() => this.IsEnableValidate);
                }
                // The list is emptied and DoUpdateSource is announced; the Any check is true only
                // if handlers of that notification add failing controls before it returns.
                this.ErrorControlList.Clear();
                DoUpdateSource = true;
                NotifyOfPropertyChange(() => DoUpdateSource);
                if (this.ErrorControlList.Any())
                {
                    // Only the first listed control of a known editor type gets focus, then the
                    // loop stops.
                    foreach (DependencyObject obj in this.ErrorControlList)
                    {
                        if (obj is GridAutoCompleteBox)
                        {
                            ((obj as GridAutoCompleteBox).TextBox).Focus();
                            break;
                        }
                        else if (obj is AutoCompleteEmailTextBoxEx)
                        {
                            ((AutoCompleteEmailTextBoxEx)obj).Focus();
                            break;
                        }
                        else if (obj is TextBoxEx)
                        {
                            (obj as TextBoxEx).Focus();
                            break;
                        }
                    }
                    if (this.ErrorPopUpPanel != null)
                    {
                        ErrorPopUpPanel.Show("Validation_InfoIsWrong");
                    }
                    return true;
                }
                return false;
            }
        }

        public void UpdateSource()
        {
            // Before the first HasError check this does nothing.
            if (this.IsEnableValidate)
            {
                NotifyOfPropertyChange(() => this.DoUpdateSource);
            }
        }

        public void Validate(RoutedEventArgs e)
        {
            this.IsValidatePassed(e);
        }

        protected bool IsValidatePassed(RoutedEventArgs e)
        {
            this.OnBeforeValidate();
            // Marking the event handled stops its further routing when errors exist;
            // OnAfterValidate runs only when there are none.
            e.Handled = this.HasError;
            if (e.Handled)
            {
                return false;
            }
            return this.OnAfterValidate(e);
        }

        protected virtual void OnBeforeValidate()
        {
        }
        protected virtual bool OnAfterValidate(RoutedEventArgs e)
        {
            return true;
        }

        public void QuantityLostFocus(ProdInfoOfBill prodInfo, PurchaseEnterWarehouseBillInfo purchaseEnterWarehouseBillInfo)
        {
            // Rows not marked as inputted are left untouched.
            if (!prodInfo.IsInputted) return;
            // Whichever side is known drives the other. With a unit price the amount is
            // recomputed. Without one, a typed amount and a nonzero quantity give the price, e.g.
            // amount 10 over quantity 4 gives 2.5 before Round.Price3. A zero quantity leaves the
            // price as it is.
            if (prodInfo.Quantity == null)
            {
                prodInfo.AmountUi = null;
            }
            else if (prodInfo.UnitPrice != null)
            {
                SumAmount(prodInfo, purchaseEnterWarehouseBillInfo);
            }
            else if (prodInfo.AmountUi != null && prodInfo.Quantity != 0)
            {
                prodInfo.UnitPrice = Round.Price3(prodInfo.AmountUi.Value / prodInfo.Quantity.Value);
            }
            SumAggregateAmount(purchaseEnterWarehouseBillInfo);
        }

        protected void SumAmount(ProdInfoOfBill prodInfo, PurchaseEnterWarehouseBillInfo purchaseEnterWarehouseBillInfo)
        {
            if (prodInfo == null) return;
            if (prodInfo.Quantity == null || prodInfo.UnitPrice == null)
            {
                prodInfo.AmountUi = null;
            }
            else
            {
               // Both operands are non-null here, e.g. 3 × 2.5 = 7.5 before Round.Amount.
               prodInfo.AmountUi = Round.Amount((prodInfo.Quantity ?? 0) * (prodInfo.UnitPrice ?? 0));
            }
            SumAggregateAmount(purchaseEnterWarehouseBillInfo);
        }

        protected void SumAggregateAmount(PurchaseEnterWarehouseBillInfo purchaseEnterWarehouseBillInfo)
        {
            // Totals only inputted rows, rounding each row's Amount before summing; UIProdInfos
            // must not be null.
            purchaseEnterWarehouseBillInfo.AggregateAmount =
          purchaseEnterWarehouseBillInfo.UIProdInfos.Where(r => r.IsInputted).Sum(x => Round.Amount(x.Amount));
        }
        #endregion

        #region Property Member

        public ObservableCollection<StoreRoomInfo> StoreRoomInfoDataSource
        {
            get { return _storeRoomInfoDataSource; }
            set
            {
                _storeRoomInfoDataSource = value;
                NotifyOfPropertyChange(() => StoreRoomInfoDataSource);
            }
        }

        public StoreRoomInfo StoreRoomInfosSelected
        {
            get { return _storeRoomInfosSelected; }
            set
            {
                // HasChanged is set only for a different reference, but the change notification is
                // raised either way.
                if (_storeRoomInfosSelected != value)
                {
                    HasChanged = true;
                }
                _storeRoomInfosSelected = value;
                NotifyOfPropertyChange(() => StoreRoomInfosSelected);
            }
        }

        public void PreviewChangeStoreRoom(MouseButtonEventArgs e)
        {
            // Without value-added service info, or once it has expired, the click is marked
            // handled so the picker does not change, and a warning naming the main login is shown.
            if (this._storeRoomVipInfo == null || this._storeRoomVipInfo.IsExpired)
            {
                MessageDialogView.ShowWarning(this.SelfView, string.Format("主账号：{0}{1}", LoginStoring.MainLoginName,
                   GetLanguageValue("ValueAddedExpiredMsg")), MessageDialogButton.OK);
                e.Handled = true;
            }
        }

        #endregion

        #region 功能模块
        public void Save()
        {
            // Set before the checks, so it stays set even when the save stops at the store-room
            // check.
            this.IsCloseTriggeredBySave = true;
            if (this.StoreRoomInfosSelected == null || this.StoreRoomInfosSelected.StoreRoomName.IsNullOrEmpty())
            {
                MessageDialogView.ShowWarning(this.SelfView, "StoreRoomIsRequiredMsg", MessageDialogButton.OK);
                return;
            }
            // Recomputes every row of every bill so amounts and totals are current before sending;
            // each bill needs UIProdInfos.
            foreach (PurchaseEnterWarehouseBillInfo purchaseEnterWarehouseBillInfo in this.Infos)
            {
                foreach (ProdInfoOfEnterWarehouse prodInfo in purchaseEnterWarehouseBillInfo.UIProdInfos)
                {
                    this.QuantityLostFocus(prodInfo, purchaseEnterWarehouseBillInfo);
                }
            }
            this.QuabevoRequest(() => QuabevoPurchaseOrderRequestInfo.BatchEnter(this.StoreRoomInfosSelected.StoreRoomName, this.Infos), x =>
            {
                // An explicit false for IsLessLimit shows the limit view and keeps the dialog
                // open; null or true counts as success.
                if(x.IsLessLimit!=null&& !x.IsLessLimit.Value)
                {
                    VipLimitView.Show();
                    return;
                }
                // This message reaches the close callback through CanClose.
                this.returnValue = GetLanguageValue("Message_NewSuccessfully");
                this.TryClose();
            }, ScreenViewModelExtension.RequestErrorType.Default);
        }

        public void Cancel()
        {
            // Clears any earlier result so the close callback receives null.
            returnValue = null;
            this.TryClose();
        }
        #endregion
    }
}
