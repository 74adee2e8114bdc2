/*
 * Edits a bill whose product lines live in CurrentInfo.UIProdInfos, keeping each line's quantity,
 * unit price and amount consistent and handing totals to SumAggregateAmount, which subclasses
 * implement. Product, combination, supplier, customer, address and unit-parameter pickers open as
 * child views of ContainerViewModel or of this view model, and their callbacks add, replace or
 * remove bill rows. Typed or scanned input works the same way: the autocomplete boxes and
 * BarCodeKeyDown request matches from the services and write the chosen item into
 * GridCurrentSelectItem or a new row. Cancel, BackListManager and NavigateReadView choose the next
 * screen using ContainerViewModel's history and the IsNotBackPrev flag.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.ProductInfo;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Authority;
using Quabevo.View.Interface.Infrastructure;

#endregion

namespace Quabevo.Module.Bill.Base
{
    public abstract partial class BillDetailViewModel<T, TProd> : DetailViewModel<T>
        where T : BillInfoWithProd<TProd>
        where TProd : ProdInfoOfBill, new()
    {
        /// <summary>
        /// Backing list for the delivery-address picker; NewAddress appends to it and then selects
        /// the new entry.
        /// </summary>
        private ObservableCollection<DeliveryAddress> _addressInfoDataSource = new ObservableCollection<DeliveryAddress>();

        private string _autoCompleteprodTitle = "当前系统里匹配结果";

        /// <summary>
        /// Cached service instance, resolved on the first read of SysAdminParamService and reused
        /// afterwards.
        /// </summary>
        private ISysAdminParamService _sysAdminParamService;

        private bool _isApprove;
        /// <summary>
        /// Starts true, so OnAfterValidate runs the similar-product check unless a subclass turns
        /// it off through EnableSimilarPordValidateBussiness.
        /// </summary>
        private bool _enableSimilarPordValidateBussiness = true;

        protected ISysAdminParamService SysAdminParamService
        {
            get
            {
                // Resolves the service from ClassFactory once; every later call returns the same
                // cached instance.
                if (_sysAdminParamService == null)
                {
                    _sysAdminParamService = ClassFactory.GetInstance<ISysAdminParamService>();
                }
                return _sysAdminParamService;
            }
        }

        public bool IsApprove
        {
            get { return _isApprove; }
            set
            {
                _isApprove = value;
                NotifyOfPropertyChange(() => IsApprove);
            }
        }

        protected Data.Entity.PrintTemplateInfo _printTemplate;  

        private string _autoCompleteSupTitle = "当前系统里匹配结果";

        protected bool ProductSelected = false;

        /// <summary>
        /// Always true here, marking every subclass as a bill detail screen for the base class.
        /// </summary>
        protected override bool IsBillDetail
        {
            get { return true; }
        }

        public override void LoadModifyInfo()
        {
            // Clears the return flag before loading, so a Cancel on a screen opened for
            // modification does not jump back to the previous screen; Cancel sets the flag to true
            // again.
            ContainerViewModel.isNeededReturn = false;
            base.LoadModifyInfo();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        protected override void AddSubscribeNotify()
        {
            base.AddSubscribeNotify();
            // Any change to the bill header, to the membership of the row collection, or to a row
            // that exists now runs _hasChangedAction, which lets the base class track unsaved
            // edits.
            CurrentInfo.SubscribeNotify((s, e) => _hasChangedAction(), this);

            CurrentInfo.UIProdInfos.SubscribeCollectionNotify((s, e) => _hasChangedAction(), this);

            // Only rows present at this moment get a per-row subscription; rows added later still
            // raise the collection notification above.
            CurrentInfo.UIProdInfos.Foreach(r => { r.SubscribeNotify((s, e) => _hasChangedAction(), this); });
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            // Makes the shell re-read IsSelectChildViewModelVisible, since closing this screen can
            // change whether a child view is shown.
            ClassFactory.GetInstance<IShellViewModel>().NotifyOfPropertyChange("IsSelectChildViewModelVisible");
        }

        public override void Cancel()
        {
            if (ContainerViewModel != null)
            {
                // CanLeave can veto the cancel; in that case the screen stays open and the return
                // flag is left unchanged.
                if (!CanLeave())
                {
                    return;
                }
                // The previous screen is shown only when the return flag is set and the caller did
                // not ask to skip going back; LoadModifyInfo clears the flag for modify sessions.
                if (ContainerViewModel.isNeededReturn && !IsNotBackPrev)
                {
                    var prevManager = ContainerViewModel.GetPrevioseModel();
                    if (prevManager != null)
                    {
                        ViewManager.ShellViewModel.ShowScreenInMe(prevManager);
                    }
                }
                // Resets the flag so the next Cancel returns to the previous screen again.
                ContainerViewModel.isNeededReturn = true;
            }

            TryClose();
        }

        public override void BackListManager()
        {
            var prevManager = ContainerViewModel.GetPrevioseModel();
            // Prefers the screen in history; with no history, or with IsNotBackPrev set, closes
            // and shows the container's list manager instead.
            if (prevManager != null && !IsNotBackPrev)
            {
                ViewManager.ShellViewModel.ShowScreenInMe(prevManager);
            }
            else
            {
                TryClose();
                ContainerViewModel.ShowScreenInMe(ContainerViewModel.ListManagerViewModel);
            }
        }

        protected virtual void SelectedManagerWhenNewSaved()
        {
            // Caching is turned off while the list is refiltered and re-selected, and turned back
            // on at the end.
            ViewManager.IsClearCache = false;

            if (DetailViewModelMode == DetailViewModelMode.New)
            {
                // The arguments carry "AllManager" as the new value, so the list switches to its
                // all-items filter, where the newly saved bill is sure to appear.
                var args = new RoutedPropertyChangedEventArgs<object>(null, "AllManager");
                // The list manager is reached by reflection; if it has no public instance method
                // of this name, the method returns without moving the selection.
                var mi = ContainerViewModel.ListManagerViewModel.GetType().GetMethod("FilterSelectedItemChanged", BindingFlags.Instance | BindingFlags.Public);
                if (mi == null)
                {
                    return;
                }
                mi.Invoke(ContainerViewModel.ListManagerViewModel, new object[] { args });

                if (ContainerViewModel.ListManagerViewModel.InfoCollectionView == null)
                {
                    return;
                }
                // Moves the list's current item to the saved bill, so the list shows it as
                // selected when the user returns.
                ContainerViewModel.ListManagerViewModel.InfoCollectionView.MoveCurrentTo(CurrentInfo);
            }

            ViewManager.IsClearCache = true;
        }

        /// <summary>
        /// 保存成功跳转生成只读界面
        /// </summary>
        protected virtual void NavigateReadView<TReadDetailViewModel>(string msg) where TReadDetailViewModel : Quabevo.Core.ViewModelComponent.Interfaces.IReadDetailViewModel
        {
            // Order matters: the list selection is updated and this editor closed before the
            // read-only view is shown in the container with the success message.
            SelectedManagerWhenNewSaved();
            TryClose();
            var readView = ClassFactory.GetInstance<TReadDetailViewModel>();
            readView.InitRead(CurrentInfo);
            // Passes the back-navigation setting on, so the read-only view returns to the same
            // place this editor would have.
            readView.IsNotBackPrev = this.IsNotBackPrev;
            ContainerViewModel.ShowScreenInMe(readView);
            readView.ShowSuccess(msg);
        }

        public virtual void QuantityLostFocus(ProdInfoOfBill prodInfo)
        {
            // Rows the user has not filled in are left alone and totals are not recomputed.
            if (!prodInfo.IsInputted)
            {
                return;
            }

            // Clearing the quantity clears the amount; with a price, the amount is recalculated;
            // with only an amount, the price is derived, e.g. amount 10 and quantity 4 give
            // Round.Price3(2.5).
            if (prodInfo.Quantity == null)
            {
                prodInfo.AmountUi = null;
            }
            else if (prodInfo.UnitPrice != null)
            {
                SumAmount(prodInfo);
            }
            else if (prodInfo.AmountUi != null && prodInfo.Quantity != 0)
            {
                prodInfo.UnitPrice = Round.Price3(prodInfo.AmountUi.Value / prodInfo.Quantity.Value);
            }

            // Totals are refreshed whichever branch ran, including when the amount was just
            // cleared.
            SumAggregateAmount();
        }

        public virtual void PriceLostFocus(ProdInfoOfBill prodInfo)
        {
            if (!prodInfo.IsInputted)
            {
                return;
            }

            // Mirrors QuantityLostFocus: clearing the price clears the amount, a known quantity
            // gives a new amount, and an amount alone gives a quantity, e.g. amount 20 at price 4
            // gives Round.Quantity(5).
            if (prodInfo.UnitPrice == null)
            {
                prodInfo.AmountUi = null;
            }
            else if (prodInfo.Quantity != null)
            {
                SumAmount(prodInfo);
            }
            else if (prodInfo.AmountUi != null && prodInfo.UnitPrice != 0)
            {
                prodInfo.Quantity = Round.Quantity(prodInfo.AmountUi.Value / prodInfo.UnitPrice.Value);
            }

            SumAggregateAmount();
        }

        public virtual void AmountLostFocus(ProdInfoOfBill prodInfo)
        {
            if (!prodInfo.IsInputted)
            {
                return;
            }

            // When the amount is cleared but quantity and price are both present, the amount
            // becomes 0, so the price is then recomputed to 0; e.g. quantity 5, price 2, amount
            // cleared gives amount 0 and price 0.
            if (prodInfo.AmountUi == null)
            {
                if (prodInfo.Quantity != null && prodInfo.UnitPrice != null)
                {
                    prodInfo.AmountUi = 0;
                }
            }
            if (prodInfo.AmountUi != null)
            {
                // The amount is kept as entered and one of the other two fields is derived: the
                // price if the quantity is non-zero, otherwise the quantity if the price is
                // non-zero; with both zero or null nothing changes.
                if (prodInfo.Quantity != null && prodInfo.Quantity.Value != 0)
                {
                    prodInfo.UnitPrice = Round.Price3(prodInfo.AmountUi.Value / prodInfo.Quantity.Value);
                }
                else if (prodInfo.UnitPrice != null && prodInfo.UnitPrice.Value != 0)
                {
                    prodInfo.Quantity = Round.Quantity(prodInfo.AmountUi.Value / prodInfo.UnitPrice.Value);
                }
            }

            SumAggregateAmount();
        }

        /// <summary>
        /// Recomputes one row's amount from quantity and price and then the bill totals; a null row
        /// returns at once, which lets AfterSelectedProd pass a null row safely.
        /// </summary>
        protected void SumAmount(ProdInfoOfBill prodInfo)
        {
            if (prodInfo == null)
            {
                return;
            }

            // A missing quantity or price gives no amount rather than zero, e.g. quantity 3 with
            // no price leaves the amount empty.
            if (prodInfo.Quantity == null || prodInfo.UnitPrice == null)
            {
                prodInfo.AmountUi = null;
            }
            else
            {
                // Both values are known non-null here; e.g. quantity 3 and price 1.5 give
                // Round.Amount(4.5).
                prodInfo.AmountUi = Round.Amount((prodInfo.Quantity ?? 0m) * (prodInfo.UnitPrice ?? 0m));
            }
            SumAggregateAmount();
        }

        /// <summary>
        /// Each bill type supplies its own total calculation; every row edit, removal and selection
        /// in this class ends by calling it.
        /// </summary>
        protected abstract void SumAggregateAmount();

        protected void SendCustomOutPutLog(string premark, int moduleType)
        {
            // Appends a label for the chosen output action to the given prefix and writes it to
            // the behaviour log; values outside 0 to 4 write nothing.
            switch (moduleType)
            {
                case 0: //"自定义打印"
                    BehaviorLogAttribute.Write(premark + "-自定义打印");
                    break;
                case 1: //"模板达到上限"
                    BehaviorLogAttribute.Write(premark + "-模板达到上限");
                    break;
                case 2: //"打印/预览"
                    BehaviorLogAttribute.Write(premark + "-打印/预览");
                    break;
                case 3: //新增模板
                    BehaviorLogAttribute.Write(premark + "-新增模板");
                    break;
                case 4: //导出Excel
                    BehaviorLogAttribute.Write(premark + "-导出Excel");
                    break;
            }
        }

        #region 打印    

        public void EditOurInfo()
        {
        }


        #endregion

        #region 唯一码系统

        [VipSerialNumberAuth]
        public void SerialNumberBtn_Click()
        {
        }

        #endregion

        private ObservableCollection<CommonParam> _unitParams;

        /// <summary>
        /// Unit choices offered to the product rows; NewCommonParam appends newly created units
        /// here.
        /// </summary>
        public ObservableCollection<CommonParam> UnitParams
        {
            get { return _unitParams; }
            set
            {
                _unitParams = value;
                NotifyOfPropertyChange(() => UnitParams);
            }
        }

        public virtual void LoadCommonParamList(CommonParamType commonParamType)
        {
        }

        /// <summary>
        /// Opens the common-parameter editor as a child view; only the unit type wires a completion
        /// callback, so other types open the editor without updating this screen.
        /// </summary>
        public void NewCommonParam(CommonParamType commonParamType, TProd prodInfo)
        {
            ICommonParamDetailViewModel viewModel = ClassFactory.GetInstance<ICommonParamDetailViewModel>();
            switch (commonParamType)
            {
                case CommonParamType.UnitParam:
                    viewModel.LoadNew(o =>
                        {
                            // The child view is closed first, whether or not the editor returned a
                            // parameter.
                            CloseChildView();
                            var result = o as CommonParam;
                            if (result == null)
                            {
                                return;
                            }

                            // The new unit is added to the choices and also written straight into
                            // the row that asked for it.
                            UnitParams.Add(new UnitParam {ParamName = result.ParamName});
                            prodInfo.Unit = result.ParamName;
                        });
                    break;
            }

            ActivateItem(viewModel);
            OpenChildView();
        }

        public virtual void OpenCommonParamList(CommonParamType commonParamType)
        {
            ICommonParamListManagerViewModel viewModel = ClassFactory.GetInstance<ICommonParamListManagerViewModel>();
            viewModel.SelectedCommonParamType = commonParamType;
            // After the list dialog changes parameters, LoadNewInfo runs to reload this screen's
            // data.
            viewModel.UpdateModuleListAction = LoadNewInfo;
            ViewManager.ShowDialog(viewModel);
        }

        public override void OpenCustomPropSelectionChildView(int index)
        {
            // An index past the end returns without opening anything, e.g. two properties and
            // index 2.
            if (CustomPropInfos == null || CustomPropInfos.Count < index + 1)
            {
                return;
            }

            ICustomPropDetailViewModel viewModel = ClassFactory.GetInstance<ICustomPropDetailViewModel>();
            viewModel.LoadModify(CustomPropInfos[index], x =>
                {
                    CloseChildView();
                    var result = x as CustomPropInfo;
                    if (result == null)
                    {
                        return;
                    }
                    // The bounds are checked again inside the callback, since the list can change
                    // while the editor is open.
                    if (CustomPropInfos.Count > index)
                    {
                        // The property and its display name at the same index are updated together
                        // so the two lists stay aligned.
                        CustomPropInfos[index].PropName = result.PropName;
                        CustomPropertyNames[index] = result.PropName;
                    }
                    HandleCustomRemoveButtonState();
                    MessagePopUpPanel.Show("Message_ModifySuccessfully");
                });
            ActivateItem(viewModel);
            OpenChildView();
        }

        #region 地址处理

        public ObservableCollection<DeliveryAddress> AddressInfoDataSource
        {
            get { return _addressInfoDataSource; }
            set
            {
                _addressInfoDataSource = value;
                NotifyOfPropertyChange(() => AddressInfoDataSource);
            }
        }

        private DeliveryAddress _addressInfosSelected;

        public DeliveryAddress AddressInfosSelected
        {
            get { return _addressInfosSelected; }
            set
            {
                // Setting a selection notifies the view and then lets SetAddressInfo copy the
                // address into the bill, so selecting in code has the same effect as selecting in
                // the UI.
                _addressInfosSelected = value;
                NotifyOfPropertyChange(() => AddressInfosSelected);
                SetAddressInfo(value);
            }
        }

        protected virtual void SetAddressInfo(DeliveryAddress selectedAddress)
        {
        }

        protected virtual bool FilerAddress(DeliveryAddress deliveryAddress)
        {
            return false;
        }

        public void NewAddress()
        {
            var viewModel = ClassFactory.GetInstance<IDeliveryAddressDetailViewModel>();
            // The editor starts from a fresh DeliveryAddress; on completion the result is appended
            // to the choices and selected, which runs SetAddressInfo.
            var d = DeliveryAddress.New();
            viewModel.Init(d, x =>
                {
                    CloseChildView();
                    var result = x as DeliveryAddress;
                    if (result == null)
                    {
                        return;
                    }

                    AddressInfoDataSource.Add(result);
                    AddressInfosSelected = result;
                });
            ActivateItem(viewModel);
            OpenChildView();
        }


        public virtual void OpenAddressManageList()
        {
            ViewManager.ShowDialog<IDeliveryAddressListManagerViewModel>();
        }

        #endregion

        #region 物品选择

        protected void AddDefalutCountProd()
        {
            // Adds three empty rows through AddProdInfo, giving a new bill its starting blank
            // lines.
            Enumerable.Range(0, 3).Foreach(r => CurrentInfo.AddProdInfo(new TProd()));
        }

        //增加新物品，用于一开始展示三行
        public void AddProdInfos()
        {
            CurrentInfo.UIProdInfos.Add(new TProd());
        }

        //移除物品,传入NULL就是删除空行物品
        public virtual void RemoveProdInfos(TProd currentProdInfo)
        {
            if (currentProdInfo == null)
            {
                // A null argument removes every row without a product number; the list is copied
                // before removal because RemoveProdInfo changes the collection being enumerated.
                IEnumerable<TProd> canBeDeletPoductInfos = CurrentInfo.UIProdInfos.ToList().Where(x=>x.UsingProdNo == null); ;
                foreach (TProd p in canBeDeletPoductInfos.ToList())
                {
                    CurrentInfo.RemoveProdInfo(p);
                }
            }
            else
            {
                CurrentInfo.RemoveProdInfo(currentProdInfo);
            }

            // The grid always keeps at least one row, so removing the last row leaves one empty
            // row in its place.
            if (CurrentInfo.UIProdInfos.Count == 0)
            {
                CurrentInfo.UIProdInfos.Add(new TProd());
            }
            SumAggregateAmount();
        }

        public virtual void OpenProductCreateChildView()
        {
            // Needs a grid row to start from; the create view is seeded with that row's product
            // data.
            if (GridCurrentSelectItem == null)
            {
                return;
            }
            var viewModel = InitProductSelectionChildView<IProductMultiSelectionListManagerViewModel>(GridCurrentSelectItem);
            if (viewModel == null)
            {
                return;
            }
            viewModel.InitNewView(GridCurrentSelectItem.ToProdInfo());
            ContainerViewModel.ActivateItem2(viewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }

        /// <summary>
        ///     打开物品选择界面(多选子窗口)
        /// </summary>
        [Authority(Module = ModuleAuthority.ReadProduct)]
        public virtual void OpenProductSelectionChildView(TProd currentProdInfo = null)
        {
            var viewModel = InitProductSelectionChildView<IProductMultiSelectionListManagerViewModel>(currentProdInfo);
            if (viewModel == null)
            {
                return;
            }
            ContainerViewModel.ActivateItem2(viewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }

        /// <summary>
        ///     打开物品选择界面(子窗口)
        /// </summary>
        protected virtual TViewModel InitProductSelectionChildView<TViewModel>(TProd currentBillProdInfo, string filterCombination = null)
            where TViewModel : IProductMultiSelectionListManagerViewModel
        {
            var prodInfos = new ObservableCollection<ProdInfo>();

            var viewModel = ClassFactory.GetInstance<TViewModel>();
            viewModel.IsShowOperation = true;
            // A product created from inside the picker is marked checked and sent through
            // SelectedAction, so it lands in the bill as if the user had ticked it.
            viewModel.DetailViewSavedCompleted = newProdInfo =>
            {
                if (newProdInfo == null) return;
                newProdInfo.IsSelected = true;
                viewModel.SelectedAction(newProdInfo, prodInfos);
            };

            // On every page change, items whose product number is already on a bill row are shown
            // as ticked.
            viewModel.PageChanged = infos =>
            {
                viewModel.InitDefaultSelectStates(GetSelectedProdNos(prodInfos));

                var list = CurrentInfo.UIProdInfos.Cast<ProdInfoOfBill>();
                foreach (var info in infos)
                {
                    if (list.Any(x => x.UsingProdNo == info.UsingProdNo)) info.IsSelected = true;
                }
            };
            viewModel.AllSelectedAction = ProdAllSelectedAction;

            // currentBillProdInfo is captured by this closure and passed by reference, so
            // ProdSelectedAction can clear it: only the first tick replaces the starting row, and
            // later ticks append new rows.
            viewModel.SelectedAction = (prodinfo, checkedInfos) =>
            {
                ProdSelectedAction(prodinfo, checkedInfos, ref currentBillProdInfo, prodInfos);
            };

            // When a product is edited from the picker, UpdatedAction rewrites the bill rows that
            // use it.
            viewModel.InitInfoCollectionView(() => prodInfos, null, updateProd => UpdatedAction(updateProd as ProdInfo));
            viewModel.InitDefaultSelectStates(GetSelectedProdNos(prodInfos));
            viewModel.FilterCombinationOuter = filterCombination;
            return viewModel;
        }

        /// <summary>
        /// Ticking or unticking a whole page adds or removes those products together and scrolls 30
        /// units per product, e.g. 4 products scroll 120 down or 120 up.
        /// </summary>
        private void ProdAllSelectedAction(IList<ProdInfo> prods, bool isAdd)
        {
            if (prods == null || !prods.Any()) return;
            if (isAdd)
            {
                CurrentInfo.AddAllSelectedProdInfos(prods, AddBillProd);
                HandleScrollViewer(GetView(),30 * prods.Count);
            }
            else
            {
                CurrentInfo.WithDrawAllSelectedProdInfos(prods);
                HandleScrollViewer(GetView(), 30 * prods.Count * -1);
            }
        }

        /// <summary>
        /// Every bill row with the updated product's number is rewritten from the new product data.
        /// </summary>
        private void UpdatedAction(ProdInfo newProdInfo)
        {
            if (newProdInfo == null) return;
            var infos = CurrentInfo.UIProdInfos.Where(x => x.UsingProdNo == newProdInfo.UsingProdNo);
            foreach (var info in infos)
            {
                CurrentInfo.ReplaceProdInfo(info, newProdInfo);
            }
        }

        /// <summary>
        /// A tick with a starting row replaces that row and then clears the reference; without one
        /// the product is appended; an untick removes all rows with that product and refreshes the
        /// totals.
        /// </summary>
        private void ProdSelectedAction(ProdInfo newProdInfo, ObservableCollection<ProdInfo> checkedInfos, ref TProd currentBillProdInfo, ObservableCollection<ProdInfo> prodInfos)
        {
            if (newProdInfo == null) return;
            if (newProdInfo.IsSelected)
            {
                if (currentBillProdInfo != null)
                {
                    //当从产品替代获取产品信息后产生替换
                    ReplaceBillProd(newProdInfo, checkedInfos, currentBillProdInfo, prodInfos);
                    currentBillProdInfo = null;
                }
                else
                {
                    AddBillProd(newProdInfo);
                }
            }
            else
            {
                // Unticking the product that the starting row holds also clears the reference, so
                // a later tick appends rather than replacing.
                if (currentBillProdInfo != null && newProdInfo.UsingProdNo == currentBillProdInfo.UsingProdNo)
                {
                    currentBillProdInfo = null;
                }
                WithdrawBillProd(newProdInfo);

                SumAggregateAmount();
            }
        }

        private void ReplaceBillProd(ProdInfo newProdInfo, ObservableCollection<ProdInfo> checkedInfos, TProd currentBillProdInfo, ObservableCollection<ProdInfo> prodInfos)
        {
            //替代时将历史物品从选择集合里移除
            var temp = currentBillProdInfo;
            // The replaced product is taken out of the picker's checked list so it no longer shows
            // as ticked.
            var bt = checkedInfos.FirstOrDefault(r => r.UsingProdNo == temp.UsingProdNo);
            if (bt != null)
            {
                checkedInfos.Remove(bt);
            }
            CurrentInfo.ReplaceProdInfo(currentBillProdInfo, newProdInfo);
            // The old price is cleared so AfterSelectedProd sets a reference price, and the amount
            // is not computed from the previous product's price.
            currentBillProdInfo.UnitPrice = null;
            AfterSelectedProd(newProdInfo, currentBillProdInfo);
        }

        private void AddBillProd(ProdInfo prodInfo)
        {
            TProd item;

            //增加新物品
            var lastProdInfo = CurrentInfo.UIProdInfos.LastOrDefault(r => r.IsMainFieldInputted);

            //如果是最后一个物品或者空集合则重新生成
            if (lastProdInfo != null && lastProdInfo == CurrentInfo.UIProdInfos.Last())
            {
                item = CurrentInfo.CopyFromProdInfo(prodInfo);
                CurrentInfo.AddProdInfo(item);
                // Appending adds one 30-unit row, so the view scrolls down by that much.
                HandleScrollViewer(GetView(),30);
            }
            else
            {
                //否则覆盖重写
                int start = lastProdInfo == null ? 0 : CurrentInfo.UIProdInfos.IndexOf(lastProdInfo) + 1;
                item = CurrentInfo.UIProdInfos[start];
                CurrentInfo.ReplaceProdInfo(item, prodInfo);
            }

            AfterSelectedProd(prodInfo, item);            
        }

        /// <summary>
        /// Removes every row carrying the product number, including duplicates, keeps one empty row
        /// if none remain, and then calls the AfterWithDrawProd hook.
        /// </summary>
        private void WithdrawBillProd(ProdInfo newProdInfo)
        {            
            var allItems = CurrentInfo.UIProdInfos.Where(c => c.UsingProdNo == newProdInfo.UsingProdNo).ToList();
            foreach (var tProdInfo in allItems)
            {
                CurrentInfo.UIProdInfos.Remove(tProdInfo);
            }
            if (!CurrentInfo.UIProdInfos.Any())
            {
                CurrentInfo.UIProdInfos.Add(new TProd());
            }
            AfterWithDrawProd(newProdInfo);
        }

        /// <summary>
        /// Takes the product numbers from the bill's rows, ignoring blank ones; the picker uses
        /// them to preset its tick states.
        /// </summary>
        private IList<string> GetSelectedProdNos(ObservableCollection<ProdInfo> prodInfos)
        {
            return CurrentInfo.UIProdInfos.Where(c => !string.IsNullOrWhiteSpace(c.UsingProdNo))
                .Select(c => c.UsingProdNo).ToList();
        }

        /// <summary>
        ///     选完产品后。如果有参考价，刚设置一个参考价，如果没有，则保留原有单价。
        /// </summary>
        /// <param name="selectedProdInfo"></param>
        /// <param name="currentProdInfo"></param>
        protected virtual void AfterSelectedProd(ProdInfo selectedProdInfo, TProd currentProdInfo)
        {
            // A reference price is looked up only for a product with a number and an existing row;
            // SumAmount then recalculates the row's amount.
            if (!string.IsNullOrWhiteSpace(selectedProdInfo.UsingProdNo) && currentProdInfo != null)
            {
                AddReferencePrice(selectedProdInfo, currentProdInfo);
            }

            SumAmount(currentProdInfo);
        }

        protected virtual void AfterWithDrawProd(ProdInfo withDrawedProdInfo)
        {
        }

        protected virtual void AddReferencePrice(ProdInfo prodNo, TProd currentProdInfo)
        {
        }

       
        /// <summary>
        /// 移动滚动条的偏移量
        /// </summary>
        /// <param name="viewer"></param>
        /// <param name="addoffset">大于0：页面下移；小于0页面上移</param>
        public virtual void HandleScrollViewer(object viewer, int addoffset = 30)
        {
                     
        }

        #endregion

        #region 物品组合选取

        public virtual void OpenProductCombinationSelectionChildView(TProd currentProdInfo)
        {
            var viewModel = ClassFactory.GetInstance<IProdCombinationInfoSingleSelectionListManagerViewModel>();
            // On choosing a combination, its details are fetched and each component becomes a bill
            // row.
            viewModel.SelectedAction = prodCombinationInfo =>
            {
                //获取数据
                this.QuabevoRequest(() => QuabevoProdCombinationRequestInfo.GetDetail(prodCombinationInfo.ProdNo, true), x =>
                {
                    x.SaftyInvoke<QuabevoProdCombinationInfoDetailResponse>(quabevoResponse =>
                    {
                        if (quabevoResponse.Info == null)
                        {
                            return;
                        }
                        // Blank rows are dropped first so the component rows follow the filled
                        // ones instead of leaving gaps.
                        CurrentInfo.RemoveNoInputtedProdInfos();
                        foreach (var p in quabevoResponse.Info.UIProdInfos)
                        {
                            // The chosen combination quantity is passed as the multiplier, so
                            // ToBillProd can scale each component's quantity.
                            var info = ToBillProd(p, prodCombinationInfo.Quantity.Value);
                            CurrentInfo.AddProdInfo(info);
                            SumAmount(info);
                            HandleScrollViewer(GetView());
                        }
                    });
                });
            };
            ContainerViewModel.ActivateItem2(viewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }

        /// <summary>
        ///     产品组合转来物品的方法如果有转换的需要继续重写
        /// </summary>
        protected virtual TProd ToBillProd(ProdInfoOfCombination info, int times)
        {
            return null;
        }

        #endregion

        #region 选择供应商信息

        public void InitAutoCompleteSupList2(GridAutoCompleteBox sender)
        {
            if (sender == null) return;
            // Runs the search throttle before every lookup, and throttleCancelToken is passed
            // along with the request.
            SearchTextThrottle();
            var key = sender.Text;
            // An empty key clears the suggestions without calling the service.
            if (key.IsNullOrEmpty())
            {
                AutoCompleteSupList = new List<SupplierInfo>();
                NotifyOfPropertyChange(() => AutoCompleteSupList);
            }
            else
                this.QuabevoRequestIgnoreLoadingAndException(() => QuabevoSupplierRequestInfo.GetSearchTipInOthers(key,"like"), x =>
                {
                    x.SaftyInvoke<QuabevoListSupplierResponse>(quabevoResponse =>
                    {
                        // The setter does not notify, so the change is raised explicitly after
                        // each assignment.
                        AutoCompleteSupList = quabevoResponse.Infos.ToList();
                        NotifyOfPropertyChange(() => AutoCompleteSupList);
                    });
                }, throttleCancelToken);
        }

        public void OpenSelectionSupplierChildView()
        {
            var viewModel = ClassFactory.GetInstance<ISupplierSingleSelectionListManagerViewModel>();
            viewModel.PageChanged = infos =>
            {
            };
            // Unticking is ignored; a tick copies the supplier into the bill and closes the picker
            // at once.
            viewModel.SelectedAction = (billInfo, selectedInfos) =>
            {
                if (!billInfo.IsSelected) return;
                    ReplaceSupInfo(billInfo);
                    viewModel.TryClose();
            };
            ContainerViewModel.ActivateItem2(viewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }

        #endregion

        #region 供应商联系人

        private List<SupplierInfo> _autoCompleteSupList;
        protected IList<SupplierInfo> _allSupplierInfos = null;

        protected override bool OnAfterValidate(RoutedEventArgs e)
        {
            // With the business check turned off, validation passes straight away.
            if (!EnableSimilarPordValidateBussiness)
            {
                return true;
            }
            var result = HasSimilarProdOfNewAdded();
            if (result)
            {
                var msgR = MessageDialogView.ShowDialog(SelfView, "存在相似物品，是否检查？", MessageDialogButton.YesNo, MessageDialogImage.Warning, "我要检查", "继续提交", "警告");
                // Choosing Yes turns on similar-product highlighting, refreshes the bindings via
                // DoUpdateSource, marks the event handled and blocks the submit; choosing No lets
                // the submit go on.
                if (MessageDialogResult.Yes == msgR)
                {
                    IsEnableSimilarPordValidate = true;
                    NotifyOfPropertyChange(() => DoUpdateSource);
                    e.Handled = true;
                    return false;
                }
            }

            return true;
        }

        public void UpdateSource()
        {
            // Binding refresh is pushed only while validation is enabled.
            if (IsEnableValidate)
            {
                NotifyOfPropertyChange(() => DoUpdateSource);
            }
        }

        private bool _isEnableSimilarPordValidate;
        private ObservableCollection<ContacterInfo> _contactersDataSource = new ObservableCollection<ContacterInfo>();
        protected bool HasSimilarProdOfNewAdded()
        {
            return false;
        }

        /// <summary>
        ///     获取或设置相似物品是否为可用状态
        /// </summary>
        public bool IsEnableSimilarPordValidate
        {
            get
            {
                return _isEnableSimilarPordValidate;
            }
            set
            {
                _isEnableSimilarPordValidate = value;
                NotifyOfPropertyChange(() => IsEnableSimilarPordValidate);
            }
        }

        protected bool EnableSimilarPordValidateBussiness
        {
            get { return _enableSimilarPordValidateBussiness; }
            set { _enableSimilarPordValidateBussiness = value; }
        }

        public string AutoCompleteProdTitle
        {
            get
            {
                return _autoCompleteprodTitle;
            }
        }

        public string AutoCompleteSupTitle
        {
            get
            {
                return _autoCompleteSupTitle;
            } 
            set
            {
                _autoCompleteSupTitle = value;
                NotifyOfPropertyChange(() => AutoCompleteSupTitle);
            }
        }

        public List<SupplierInfo> AutoCompleteSupList
        {
            get { return _autoCompleteSupList; }
            set
            {
                _autoCompleteSupList = value;
            }
        }

        public virtual void InitAutoCompleteSupList()
        {
            // Fills the suggestion list from the cached supplier list only once: it returns when
            // there is no cache yet or when the list is already set, for example by a search.
            if (_allSupplierInfos == null)
            {
                return;
            }
            if (AutoCompleteSupList != null)
            {
                return;
            }
            AutoCompleteSupList = new List<SupplierInfo>(_allSupplierInfos);
            NotifyOfPropertyChange(() => AutoCompleteSupList);
            NotifyOfPropertyChange(() => AutoCompleteSupTitle);
        }

        protected virtual void LoadControlListSupplierInfos(QuabevoResponseInfoBase quabevoResponse = null)
        {
        }

        public virtual void ReplaceSupInfo(object sender, SelectionCompletedEventArgs e)
        {
            // Only selections from an OriginAutoCompleteBox are handled; the supplier is taken
            // from the event arguments.
            var o = sender as OriginAutoCompleteBox;
            if (o == null) return;
            ReplaceSupInfo(e.SelectedItem as SupplierInfo);
        }

        protected virtual List<string> GetSuppNosBySelectedProds()
        {
            return null;
        }

        public ObservableCollection<ContacterInfo> ContactersDataSource
        {
            get { return _contactersDataSource; }
            set
            {
                _contactersDataSource = value;
                NotifyOfPropertyChange(() => ContactersDataSource);
            }
        }

        #endregion

        #region 客户信息

        private IList<CustomerInfo> _autoCompleteCustomerList;
        protected IList<CustomerInfo> _allCustomerInfos = null;

        /// <summary>
        /// Works the same way as the supplier lookup: throttled, with an empty key clearing the
        /// list and other keys sent as a "like" search.
        /// </summary>
        public void InitAutoCompleteCustomerList2(GridAutoCompleteBox sender)
        {
            if (sender == null) return;
            SearchTextThrottle();
            var key = sender.Text;
            if (key.IsNullOrEmpty())
            {
                AutoCompleteCustomerList = new List<CustomerInfo>();
                NotifyOfPropertyChange(() => AutoCompleteSupList);
            }
            else
                this.QuabevoRequestIgnoreLoadingAndException(() => QuabevoCustomerRequestInfo.GetSearchTipInOthers(key, "like"), x =>
                {
                    x.SaftyInvoke<QuabevoCustomerListResponse>(quabevoResponse =>
                    {
                        AutoCompleteCustomerList = quabevoResponse.Infos.ToList();
                        NotifyOfPropertyChange(() => AutoCompleteCustomerList);
                    });
                }, throttleCancelToken);
        }

        public void OpenSelectionCustomerChildView()
        {
            var viewModel = ClassFactory.GetInstance<ICustomerSingleSelectionListManagerViewModel>();
            viewModel.PageChanged = infos =>
            {
            };
            viewModel.SelectedAction = (billInfo, selectedInfos) =>
            {
                // Unticking is ignored; a tick copies the customer into the bill and closes the
                // picker.
                if (!billInfo.IsSelected) return;
                ReplaceCustomerInfo(billInfo);
                viewModel.TryClose();
            };
            ContainerViewModel.ActivateItem2(viewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }

        public IList<CustomerInfo> AutoCompleteCustomerList
        {
            get { return _autoCompleteCustomerList; }
            set
            {
                _autoCompleteCustomerList = value;
                NotifyOfPropertyChange(() => AutoCompleteCustomerList);
            }
        }

        public virtual void InitAutoCompleteCustomerList()
        {
            // Like InitAutoCompleteSupList, this copies the cached customers only when a cache
            // exists and the list is still null.
            if (_allCustomerInfos == null)
            {
                return;
            }
            if (AutoCompleteCustomerList != null)
            {
                return;
            }
            AutoCompleteCustomerList = new ObservableCollection<CustomerInfo>(_allCustomerInfos);
            NotifyOfPropertyChange(() => AutoCompleteCustomerList);
        }

        protected virtual void LoadControlListCustomerInfos(QuabevoResponseInfoBase quabevoResponse = null)
        {
        }

        public void ReplaceCustomerInfo(object sender, SelectionCompletedEventArgs e)
        {
            var o = sender as OriginAutoCompleteBox;
            if (o == null) return;
            // Unlike the supplier version, the customer is read from the box's SelectedItem rather
            // than from the event arguments.
            ReplaceCustomerInfo(o.SelectedItem as CustomerInfo);
        }

        #endregion

        #region 项目信息

        private ObservableCollection<Project> _autoCompleteProjectList = new ObservableCollection<Project>();

        public ObservableCollection<Project> AutoCompleteProjectList
        {
            get { return _autoCompleteProjectList; }
            set
            {
                _autoCompleteProjectList = value;
                NotifyOfPropertyChange(() => AutoCompleteProjectList);
            }
        }

        public void InitProjectInfo(string projectName)
        {
        }

        #endregion

        #region 条码匹配


        private string _matchProBarCode;

        public string MatchProBarCode
        {
            get { return _matchProBarCode; }
            set
            {
                _matchProBarCode = value;
                NotifyOfPropertyChange(() => MatchProBarCode); ;
            }
        }

         public void BarCodeKeyDown(KeyEventArgs e)
        {
            // Only the Enter key triggers a lookup, so a scanner that ends each code with Enter
            // adds one item per scan.
            if (e.Key == Key.Return)
            {
                QuabevoProductDetailResponse quabevoResponse = null;
                ViewManager.ShowLoading(()=>
                {
                    // The first delegate fetches the product for the entered barcode and reports
                    // whether the request succeeded; the second applies the result; the third
                    // clears the box after an error.
                    quabevoResponse = QuabevoProductRequestInfo.GetDetailByBarCode(MatchProBarCode);
                    return quabevoResponse != null && quabevoResponse.ReturnCode == ResponseReturnCode.Success;
                }, () =>
                {
                    TProd temp = null;
                    TProd temp2 = null;
                    try
                    {
                        var matchProd = quabevoResponse.Info;
                        if (matchProd == null)
                        {
                            MessageDialogView.ShowWarning(SelfView, "找不到该条码，可去物品信息里核对！", MessageDialogButton.OK);
                            return;
                        }
                        
                        if (this.CurrentInfo.UIProdInfos == null) return;
                        // A barcode already on a row raises that row's quantity by one, e.g.
                        // quantity 2 at price 5 becomes 3 with amount 15; QuantityLostFocus does
                        // nothing if the row is not inputted.
                        temp = this.CurrentInfo.UIProdInfos.FirstOrDefault(x => x.ProBarcode == this.MatchProBarCode);
                        if (temp != null)
                        {
                            temp.Quantity = (temp.Quantity ?? 0M) + 1;
                            this.QuantityLostFocus(temp);
                        }
                        else
                        {
                            // A new barcode goes through AddBillProd, which appends a row or fills
                            // the first empty one, and then gets quantity 1.
                            AddBillProd(matchProd);
                            // The row just filled is the last one holding this UsingProdNo, so
                            // LastOrDefault finds it even when an earlier row has the same product.
                            temp2 = this.CurrentInfo.UIProdInfos.LastOrDefault(x => x.UsingProdNo == matchProd.UsingProdNo);
                            if (temp2 != null)
                            {
                                temp2.Quantity = 1;
                                this.QuantityLostFocus(temp2);
                            }
                        }
                        
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // The box is cleared in every outcome, including the early returns, ready
                        // for the next scan.
                        this.MatchProBarCode = string.Empty;
                    }
                },
                ex =>
                {
                    this.MatchProBarCode = string.Empty;
                });
            }
        }

        #endregion

        #region 添加子窗口

        /// <summary>
        /// 物品关键词获取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="searchField"></param>
        public void InitAutoCompleteProdList(GridAutoCompleteBox sender, string searchField)
        {
            if (sender == null) return;
            SearchTextThrottle();
            var key = sender.Text;
            // Unlike the supplier and customer lookups, an empty key is still sent to the service.
            this.QuabevoRequestIgnoreLoadingAndException(() => QuabevoProductRequestInfo.GetSearchTipInOthers(searchField, key, "like",null), x =>
            {
                x.SaftyInvoke<QuabevoProductListResponse>(quabevoResponse =>
                    {
                        AutoCompleteProdList = quabevoResponse.Infos.ToList().ToObservableCollection<ProdInfo>();
                        NotifyOfPropertyChange(() => AutoCompleteProdList);
                        NotifyOfPropertyChange(() => AutoCompleteProdTitle);
                        // After the results arrive, bindings are refreshed so validation of the
                        // grid reflects the new list.
                        UpdateSource();
                    }
                );
            },throttleCancelToken);
        }

        public virtual void FillProdInfo(object sender, SelectionCompletedEventArgs e)
        {
            var sen = sender as GridAutoCompleteBox;
            if (sen == null) return;

            var prodInfo = e.SelectedItem as ProdInfo;
            if (prodInfo == null) return;

            if (GridCurrentSelectItem == null) return;

            // Picking the product the row already holds returns early, so its quantity and price
            // are not wiped.
            if (GridCurrentSelectItem.UsingProdNo == prodInfo.UsingProdNo) return;

            GridCurrentSelectItem.UsingProdNo = prodInfo.UsingProdNo;
            GridCurrentSelectItem.ProdCustomNo = prodInfo.ProdCustomNo;
            GridCurrentSelectItem.InterchangeUserCode = prodInfo.InterchangeUserCode;
            GridCurrentSelectItem.InterchangeUserProductDisplayCode = prodInfo.InterchangeUserProductDisplayCode;
            GridCurrentSelectItem.InterchangeUserProductCode = prodInfo.InterchangeUserProductCode;
            GridCurrentSelectItem.ProdName = prodInfo.ProdName;
            GridCurrentSelectItem.DescItem = prodInfo.DescItem;
            GridCurrentSelectItem.Unit = prodInfo.Unit;
            // Quantity, amount, remarks and price are cleared, so only a reference price from
            // AfterSelectedProd can fill the price; with no quantity, SumAmount leaves the amount
            // empty.
            GridCurrentSelectItem.Quantity = null;
            GridCurrentSelectItem.AmountUi = null;
            GridCurrentSelectItem.Remarks = null;
            GridCurrentSelectItem.NowQuantity = prodInfo.NowQuantity;
            GridCurrentSelectItem.LowerQuantity = prodInfo.LowerQuantity;
            GridCurrentSelectItem.UpperQuantity = prodInfo.UpperQuantity;
            GridCurrentSelectItem.UnitPrice = null;

            AfterSelectedProd(prodInfo, GridCurrentSelectItem);
            SumAmount(GridCurrentSelectItem);
        }


        private ObservableCollection<ProdInfo> _autoCompleteProdList;//search_result_table
        /// <summary>
        /// The setter does not notify; InitAutoCompleteProdList raises the change itself after
        /// assigning.
        /// </summary>
        public ObservableCollection<ProdInfo> AutoCompleteProdList
        {
            get => _autoCompleteProdList;
            set => _autoCompleteProdList = value;
        }


        private TProd _currentSelectItem;

        /// <summary>
        /// The grid row the user is working on; FillProdInfo writes autocomplete picks into it and
        /// OpenProductCreateChildView seeds the create view from it.
        /// </summary>
        public TProd GridCurrentSelectItem
        {
            get { return _currentSelectItem; }
            set
            {
                _currentSelectItem = value;
                NotifyOfPropertyChange(() => GridCurrentSelectItem);
            }
        }
        #endregion

    }
}
