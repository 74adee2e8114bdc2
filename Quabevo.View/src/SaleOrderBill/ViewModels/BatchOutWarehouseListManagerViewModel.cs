/*
 * Turns a set of sale orders into a batch of sale outbound bills that the user reviews, edits and
 * submits from one screen. Initial sends the orders' bill numbers to the server, fills Infos with
 * the returned bills, copies each line's pending quantity into its outbound quantity, preselects
 * the main store room and only then hooks change tracking. While the user edits,
 * QuantityLostFocus, SumAmount and SumAggregateAmount keep line amounts and bill totals
 * consistent. Save checks the store room, recomputes every line and submits the batch. CanClose
 * then passes the result stored in returnValue to the callback registered through SetClosedAction.
 */
#region Usings
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.SaleOrder;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Interface.Common;
using Quabevo.View.Interface.SaleOrderBill;
using Quabevo.Core.WPF.Infrastructure.Controls;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
#endregion

namespace Quabevo.View.SaleOrderBill.ViewModels
{
    public class BatchOutWarehouseListManagerViewModel : ListManagerViewModel<SaleOutWarehouseBillInfo>, IBatchOutWarehouseListManagerViewModel
    {
        /// <summary>
        /// Result handed to ActionWhenTryClose when the view closes: the localized success message
        /// after a successful Save, or null after Cancel.
        /// </summary>
        private object returnValue;
        protected Action<object> ActionWhenTryClose;
        private ObservableCollection<StoreRoomInfo> _storeRoomInfoDataSource = new ObservableCollection<StoreRoomInfo>();
        private StoreRoomInfo _storeRoomInfosSelected;
        /// <summary>
        /// Store-room entitlement from the WillBatchOut response; PreviewChangeStoreRoom blocks
        /// changing the store room while this is null or expired.
        /// </summary>
        private StoreRoomVipInfo _storeRoomVipInfo;

        public BatchOutWarehouseListManagerViewModel()
        {
            // Infos is only created here when it is still null, so a collection that already
            // exists is kept.
            if (Infos == null)
            {
                InitInfoCollectionView(new ObservableCollection<SaleOutWarehouseBillInfo>());
            }
            // Created up front because HasError clears this list without a null check.
            ErrorControlList = new List<DependencyObject>();
        }

        public void Initial(IList<SaleOrderBillInfo> sourceBillInfos)
        {
            // The bill numbers are the only thing sent to the server; duplicates in
            // sourceBillInfos are passed through unchanged.
            var codes = sourceBillInfos.Select(x => x.BillNo).ToList();
            this.QuabevoRequest(() =>
            {
                var quabevoResponse = QuabevoSaleOrderRequestInfo.WillBatchOut(codes);
                // On a business failure the view is closed from inside the request delegate, and
                // the response is still returned to the request helper.
                if (quabevoResponse.ReturnCode == Quabevo.Data.Entity.QuabevoInfo.ResponseInfo.ResponseReturnCode.BizFail)
                {
                    this.TryClose();
                }
                return quabevoResponse;
            }, x =>
            {
                x.SaftyInvoke<QuabevoBatchOutWarehouseListResponse>(quabevoResponse =>
                {
                    quabevoResponse.Infos.Foreach(bill =>
                    {
                        Infos.Add(bill);
                    });
                    // Quantities are copied before AddSubscribeNotify runs, so these assignments
                    // happen before any change handler is attached to the lines.
                    this.CopyQuality();
                    _storeRoomVipInfo = quabevoResponse.StoreRoomVipInfo;
                    StoreRoomInfoDataSource = new ObservableCollection<StoreRoomInfo>(quabevoResponse.StoreRoomInfos);
                    // Assigned to the field rather than the property so that the preselection does
                    // not set HasChanged. If no store room has IsMain set, the selection stays
                    // null and Save will refuse to submit.
                    this._storeRoomInfosSelected = StoreRoomInfoDataSource.FirstOrDefault(s => s.IsMain);
                    this.AddSubscribeNotify();
                });
            });
        }

        protected override void AddSubscribeNotify()
        {
            base.AddSubscribeNotify();
            // Every product line of every bill gets a handler that calls _hasChangedAction, so any
            // edit to a line goes through the change-tracking callback. Bills whose UIProdInfos is
            // null are skipped.
            Infos.Foreach(billInfo =>
            {
                if (billInfo.UIProdInfos != null)
                {
                    billInfo.UIProdInfos.Foreach(info =>
                    {
                        info.SubscribeNotify((s, e) =>
                        {
                            _hasChangedAction();
                        }, this);
                    });
                }
            });

            // Raised here because Initial set the selected store room on the backing field, which
            // bypasses the property's own notification.
            NotifyOfPropertyChange(() => StoreRoomInfosSelected);
        }

        /// <summary>
        /// 将批量出库的数量拷贝给质量
        /// </summary>
        private void CopyQuality()
        {
            foreach (var batchOutWarehouseBillInfo in this.Infos)
            {
                if (batchOutWarehouseBillInfo.UIProdInfos != null)
                {
                    foreach (var prodInfoOfOutWarehouse in batchOutWarehouseBillInfo.UIProdInfos)
                    {
                        // A pending quantity of exactly 0 becomes null, and any other value, null
                        // included, is copied as is. For example, 5 gives 5, 0 gives null and null
                        // gives null.
                        prodInfoOfOutWarehouse.OutQuantity = (prodInfoOfOutWarehouse.NeedOutWarehouseQty == 0 && prodInfoOfOutWarehouse.NeedOutWarehouseQty != null) ? null : prodInfoOfOutWarehouse.NeedOutWarehouseQty;
                    }
                }
            }
        }

        /// <summary>
        /// Keys of product lines already filled with stock and price data, built lazily on first
        /// use.
        /// </summary>
        private List<string> ListDecorated { get; set; }

        public void GetCurDecorator(object info)
        {
            var filterInfo = info as ProdInfoOfOutWarehouse;
            if (filterInfo == null
                || filterInfo.UsingProdNo.IsNullOrEmpty())
            {
                return;
            }

            if (ListDecorated == null)
            {
                ListDecorated = new List<string>();
            }

            // The key joins product number, name and description with "+". Once a key is recorded,
            // every later call that builds the same key returns at once without querying the
            // services, even when it passes a different line object.
            var key = string.Format("{0}+{1}+{2}", filterInfo.UsingProdNo, filterInfo.ProdName, filterInfo.DescItem);
            if (ListDecorated.Contains(key))
            {
                return;
            }
            var prodInfoService = ClassFactory.GetInstance<IProdInfoService>();
            // Stock levels and the two price hints are looked up through services resolved from
            // ClassFactory at call time. If GetProdInfo returns null, the reference price becomes
            // null.
            var stock = prodInfoService.GetWarehouseInfo(new ProdInfo() { ProdNo = filterInfo.UsingProdNo });
            filterInfo.NowQuantity = stock.NowQuantity;
            filterInfo.UpperQuantity = stock.UpperQuantity;
            filterInfo.LowerQuantity = stock.LowerQuantity;
            filterInfo.NewestOutPrice = new SelectorContent() { Header = "最近出库价：", BodyDecimal = ClassFactory.GetInstance<IOutWarehouseBillInfoService>().GetProdLatestPrice(filterInfo.UsingProdNo) };
            filterInfo.ReferencePrice = new SelectorContent() { Header = "参考价格：", BodyDecimal = prodInfoService.GetProdInfo(filterInfo.UsingProdNo)?.ReferencePrice };
            ListDecorated.Add(key);

        }

        public void ShowWarehouseInfo(object info, object popupControl)
        {
            // Logs the behavior first, so the entry is written even when the input turns out to be
            // unusable.
            BehaviorLogAttribute.Write("出库单-查库存");
            var filterInfo = info as ProdInfoOfOutWarehouse;
            if (filterInfo == null
                || filterInfo.UsingProdNo.IsNullOrEmpty())
            {
                return;
            }

            // Fills the line with stock and price data before the popup opens, so the popup shows
            // the loaded values; a non-Popup control is ignored.
            GetCurDecorator(info);
            var popup = popupControl as Popup;
            if (popup != null)
            {
                popup.IsOpen = true;
            }
        }

        public void RegisterDropDownClosed(object control)
        {
            var ctrl = control as PriceDropDownSelectorControl;
            // Looks up the visual child named "SelectorComboBox" inside the selector control. Each
            // call adds one more subscription to its DropDownClosed event.
            var comboBoxcontrol = PriceDropDownSelectorControl.GetVisualChildByName(ctrl, "SelectorComboBox") as ComboBox;
            comboBoxcontrol.DropDownClosed += ComboBoxcontrolOnDropDownClosed;
        }

        private void ComboBoxcontrolOnDropDownClosed(object sender, EventArgs eventArgs)
        {
        }

        public void CloseWarehouseInfoPanel(object popupControl)
        {
            var popup = popupControl as Popup;
            if (popup != null)
            {
                popup.IsOpen = false;
            }
        }

        public void SetClosedAction(Action<object> actionWhenTryClose)
        {
            ActionWhenTryClose = actionWhenTryClose;
        }

        /// <summary>
        /// After the base check, the work below runs only when IsLeave is true. The callback runs
        /// at most once because it is cleared right after the call.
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

        #region Validate

        public bool IsEnableValidate { get; set; }
        public bool DoUpdateSource { get; set; }

        public List<DependencyObject> ErrorControlList { get; set; }
        /// <summary>
        /// Reading this property has side effects. It turns validation on the first time, clears
        /// the error list and raises a DoUpdateSource change. The result depends on
        /// ErrorControlList being refilled synchronously while that notification is handled.
        /// </summary>
        public bool HasError
        {
            get
            {
                if (!IsEnableValidate)
                {
                    IsEnableValidate = true;
                    NotifyOfPropertyChange(() => IsEnableValidate);
                }
                ErrorControlList.Clear();
                DoUpdateSource = true;
                NotifyOfPropertyChange(() => DoUpdateSource);
                if (ErrorControlList.Any())
                {
                    #region 将焦点设置到指定控件
                    // Only the first listed element of one of the three handled control types gets
                    // focus. Elements of other types are passed over.
                    foreach (var element in ErrorControlList)
                    {
                        if (element is GridAutoCompleteBox)
                        {
                            var autoCompleteBox = element as GridAutoCompleteBox;
                            autoCompleteBox.TextBox.Focus();
                            break;
                        }

                        if (element is AutoCompleteEmailTextBoxEx)
                        {
                            var autoCompleteBox = (AutoCompleteEmailTextBoxEx)element;
                            autoCompleteBox.Focus();
                            break;
                        }

                        if (element is TextBoxEx)
                        {
                            var autoCompleteTextBox = element as TextBoxEx;
                            autoCompleteTextBox.Focus();
                            break;
                        }
                    }
                    #endregion

                    if (ErrorPopUpPanel != null)
                        ErrorPopUpPanel.Show("Validation_InfoIsWrong");
                    return true;
                }
                return false;
            }
        }

        public void UpdateSource()
        {
            // Does nothing until HasError has been read at least once, because that read is what
            // turns validation on.
            if (!IsEnableValidate) return;
            NotifyOfPropertyChange(() => DoUpdateSource);
        }

        public void Validate(RoutedEventArgs e)
        {
            IsValidatePassed(e);
        }

        protected bool IsValidatePassed(RoutedEventArgs e)
        {
            OnBeforeValidate();
            // A failed check marks the routed event handled and skips OnAfterValidate entirely.
            e.Handled = HasError;
            return e.Handled ? false : OnAfterValidate(e);
        }

        protected virtual void OnBeforeValidate()
        {
        }

        protected virtual bool OnAfterValidate(RoutedEventArgs e)
        {
            return true;
        }
        #endregion

        public void QuantityLostFocus(ProdInfoOfBill prodInfo, SaleOutWarehouseBillInfo billInfo)
        {
            // Lines the user has not filled in are left untouched.
            if (!prodInfo.IsInputted)
            {
                return;
            }
            if (prodInfo.Quantity == null)
            {
                prodInfo.AmountUi = null;
            }
            else
            {
                if (prodInfo.UnitPrice != null)
                {
                    SumAmount(prodInfo, billInfo);
                }
                else
                {
                    // With no unit price but an amount and a nonzero quantity, the price is
                    // derived from the amount. For example, amount 10 and quantity 4 give
                    // Round.Price3(2.5). A zero quantity leaves the price unset.
                    if (prodInfo.AmountUi != null)
                    {
                        if (prodInfo.Quantity != 0) prodInfo.UnitPrice = Round.Price3(prodInfo.AmountUi.Value / prodInfo.Quantity.Value);
                    }
                }
            }
            // The bill total is recomputed on every path, including when the quantity was cleared.
            SumAggregateAmount(billInfo);
        }

        protected void SumAmount(ProdInfoOfBill prodInfo, SaleOutWarehouseBillInfo billInfo)
        {
            if (prodInfo == null)
            {
                return;
            }
            // The amount is null when either quantity or price is missing. Otherwise it is the
            // product passed through Round.Amount; for example, quantity 2 and price 3.5 give
            // Round.Amount(7).
            prodInfo.AmountUi = prodInfo.Quantity == null | prodInfo.UnitPrice == null ? null : (decimal?)Round.Amount((prodInfo.Quantity ?? 0) * (prodInfo.UnitPrice ?? 0));
            SumAggregateAmount(billInfo);
        }

        protected void SumAggregateAmount(SaleOutWarehouseBillInfo billInfo)
        {
            // Only inputted lines count, and each line's Amount is passed through Round.Amount
            // before summing. UIProdInfos must not be null here.
            billInfo.AggregateAmount = billInfo.UIProdInfos.Where(r => r.IsInputted).Sum(x => Round.Amount(x.Amount));
        }

        #region
        public void Save()
        {
            // Set before any check, so the flag is already set even when the store-room warning
            // stops the save.
            IsCloseTriggeredBySave = true;
            if (StoreRoomInfosSelected == null || StoreRoomInfosSelected.StoreRoomName.IsNullOrEmpty())
            {
                MessageDialogView.ShowWarning(SelfView, "StoreRoomIsRequiredMsg");
                return;
            }
            //验证产品
            foreach (var billInfo in Infos)
            {
                if (billInfo.UIProdInfos == null)
                {
                    continue;
                }
                foreach (var prodInfo in billInfo.UIProdInfos)
                {
                    // Runs the same recalculation as leaving a quantity field, so every amount and
                    // bill total is current before the batch is sent.
                    QuantityLostFocus(prodInfo, billInfo);
                }
            }
            this.QuabevoRequest(() => QuabevoSaleOrderRequestInfo.BatchOut(StoreRoomInfosSelected.StoreRoomName, Infos), x =>
                {
                    // Only an explicit false for IsLessLimit shows the limit view and keeps the
                    // screen open. Null or true counts as success.
                    if (x.IsLessLimit != null && !(bool)x.IsLessLimit)
                    {
                        VipLimitView.Show();
                    }
                    else
                    {
                        returnValue =
                                          ScreenViewModel.GetLanguageValue("Message_NewSuccessfully");
                        this.TryClose();
                    }
                }, ScreenViewModelExtension.RequestErrorType.BizFail);
        }

        public void Cancel()
        {
            returnValue = null;
            this.TryClose();
        }
        #endregion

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
            get
            {
                return _storeRoomInfosSelected;
            }
            set
            {
                // Compared by reference: assigning a different object marks the view as changed,
                // even if it describes the same store room.
                if (_storeRoomInfosSelected != value) HasChanged = true;
                _storeRoomInfosSelected = value;
                NotifyOfPropertyChange(() => StoreRoomInfosSelected);
            }
        }

        public void PreviewChangeStoreRoom(MouseButtonEventArgs e)
        {
            // Marking the mouse event handled stops the store-room selector from opening when the
            // entitlement is missing or expired.
            if (_storeRoomVipInfo == null || _storeRoomVipInfo.IsExpired)
            {
                MessageDialogView.ShowWarning(SelfView, string.Format("主账号：{0}{1}", LoginStoring.MainLoginName, ScreenViewModel.GetLanguageValue("ValueAddedExpiredMsg")));
                e.Handled = true;
            }
        }

        /// <summary>
        /// Attaches the same change-tracking handler as AddSubscribeNotify, but to the lines of a
        /// single bill only.
        /// </summary>
        private void SubscribeProdInfosNotify(SaleOutWarehouseBillInfo billInfo)
        {
            if (billInfo.UIProdInfos != null)
            {
                billInfo.UIProdInfos.Foreach(info =>
                {
                    info.SubscribeNotify((s, e) =>
                    {
                        _hasChangedAction();
                    }, this);
                });
            }
        }
    }
}
