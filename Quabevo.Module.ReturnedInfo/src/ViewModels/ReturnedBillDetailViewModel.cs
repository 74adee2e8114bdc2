/*
 * Edits a returned-goods bill. A new bill starts in one of three ways: blank, as a copy of another
 * returned bill, or from a receiver bill. In the last case each product line's quantity is what
 * was received minus what earlier returned bills already took back. Product lines are chosen
 * through product selection child views, checked against the receiver bill's remaining quantities,
 * and summed into the bill's aggregate amount. Saving checks quantities, drops a superior link
 * whose server copy is gone, saves attachments and the bill, records common parameters, links the
 * supplier to each product, updates purchase order quantities and switches to the read view.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Interface.Infrastructure.ViewModels;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.ReceiverInfo.ViewModels;
using Quabevo.Module.Interface.ReceiverInfo.Repositories;
using Quabevo.Module.Interface.ReturnedInfo.ViewModels;
using Quabevo.Module.Interface.ReturnedInfo.Repositories;
using Quabevo.Special.Theme.Views;
using Quabevo.Domain.Infrastructure.ParamsManagement;

namespace Quabevo.Module.ReturnedInfo.ViewModels
{
    internal partial class ReturnedBillDetailViewModel : BillDetailViewModel<ReturnedBillInfo>,
                                                         IReturnedBillDetailViewModel
    {
        /// <summary>
        /// Opens the employee detail as a maximised child view; Init gets no info and a callback
        /// that closes the child view again.
        /// </summary>
        public void OpenEmployeeChildView()
        {
            var employee = IocApp.Get<IEmployeeDetailViewModel>();
            employee.Init(null, obj => CloseChildView());
            ActivateItem(employee);
            _childView.WindowState = ChildViewState.Maximize;
        }

        /// <summary>
        /// Backs CanEditProd. It is cleared when lines are derived from a receiver bill, or when a
        /// bill in SimpleModify mode or a linked Modify bill is loaded;
        /// OpenProductSelectionChildView then returns without doing anything.
        /// </summary>
        private bool _canEditProd = true;

        /// <summary>
        /// Resolved from the IoC container on every read; SelectedManagerWhenNewSaved uses the list
        /// manager of this container.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return IocApp.Get<IContainerReceiverBillManagerViewModel>(); }
        }

        public bool CanEditProd
        {
            get { return _canEditProd; }
            set { _canEditProd = value; }
        }

        /// <summary>
        /// Backs CanCopyRecBill, which is cleared once the bill was copied from another bill or is
        /// being modified.
        /// </summary>
        private bool _canCoyRecBill = true;

        public bool CanCopyRecBill
        {
            get { return _canCoyRecBill; }
            set { _canCoyRecBill = value; }
        }

        /// <summary>
        /// Blank lines created through the base class are returned-bill product lines.
        /// </summary>
        protected override ProdInfoOfBill NewProdInfo
        {
            get { return ProdInfoOfReturnedBillInfo.New(); }
        }

        /// <summary>
        /// The three display names are kept for the new, modify and read modes.
        /// </summary>
        public ReturnedBillDetailViewModel(IReturnedBillRepository repository)
        {
            _repository = repository;
            _newDiaplayName = "新建退货单";
            _modifyDiaplayName = "修改退货单";
            _readDiaplayName = "查看退货单详情";
        }

        protected override void OnInitialize()
        {
            // Only New and Modify load data here; any other mode goes straight to the base
            // initialisation.
            switch (DetailViewModelMode)
            {
                case DetailViewModelMode.New:
                    LoadNewInfo();
                    break;
                case DetailViewModelMode.Modify:
                    LoadModifyInfo();
                    break;
            }

            base.OnInitialize();
        }

        public override void LoadNewInfo()
        {
            // With no source bill, the bill starts with one empty product line so the grid has a
            // row to edit.
            if (_anotherInfo == null)
            {
                CurrentInfo = ReturnedBillInfo.New();
                _currentInfo.AddProdInfo(ProdInfoOfReturnedBillInfo.New());
            }
            else
            {
                // A returned bill used as the source is copied with its lines unchanged.
                if (_anotherInfo is ReturnedBillInfo)
                {
                    CurrentInfo = ReturnedBillInfo.Copy(_anotherInfo as ReturnedBillInfo);
                    CanCopyRecBill = false;
                }
                else
                {
                    _isNotRelated = false;
                    // The receiver bill is fetched again and refreshed so its ReturnedBillInfos
                    // holds the returned bills recorded against it.
                    _anotherInfo = _repository.Get<ReceiverBillInfo>(_anotherInfo);
                    _repository.Refresh(_anotherInfo);
                    CurrentInfo = ReturnedBillInfo.Copy(_anotherInfo as ReceiverBillInfo);
                    var recInfo = _anotherInfo as ReceiverBillInfo;
                    // Lines are matched by index: line i of this bill, of the receiver bill and of
                    // every earlier returned bill are treated as the same product. Example: 10
                    // received and earlier returns of 3 and 4 give a quantity of 3, and with a
                    // unit price of 2.5 an amount of 7.5.
                    for (int i = 0; i < CurrentInfo.ProdInfos.Count; i++)
                    {
                        double idx = 0;
                        if (recInfo.ReturnedBillInfos != null && recInfo.ReturnedBillInfos.Count > 0)
                        {
                            foreach (var returnedBillInfo in recInfo.ReturnedBillInfos)
                            {
                                idx = idx + (double) (returnedBillInfo.ProdInfos[i].Quantity.HasValue
                                                          ? returnedBillInfo.ProdInfos[i].Quantity.Value
                                                          : 0);
                            }
                        }
                        CurrentInfo.ProdInfos[i].Quantity = recInfo.ProdInfos[i].ActualReceivedQuantity - idx;
                        // A negative remainder is clamped to zero, e.g. 10 received against 12
                        // already returned gives 0 rather than -2.
                        CurrentInfo.ProdInfos[i].Quantity = CurrentInfo.ProdInfos[i].Quantity > 0
                                                                ? CurrentInfo.ProdInfos[i].Quantity
                                                                : 0;
                        // A missing quantity or unit price counts as zero, so the line amount
                        // becomes 0.
                        CurrentInfo.ProdInfos[i].Amount = (decimal) (double) (CurrentInfo.ProdInfos[i].Quantity.HasValue
                                                                                  ? CurrentInfo.ProdInfos[i].Quantity.Value
                                                                                  : 0)*
                                                          (CurrentInfo.ProdInfos[i].UnitPrice.HasValue
                                                               ? CurrentInfo.ProdInfos[i].UnitPrice.Value
                                                               : 0);
                    }

                    // A bill derived from a receiver bill can be neither copied from another bill
                    // nor changed in its products, since its lines must stay aligned by index with
                    // the receiver bill.
                    CanCopyRecBill = false;
                    CanEditProd = false;
                }
                // Recomputes the total for both copy paths; the blank path has no amounts yet.
                SumAggregateAmount();
            }
            // The bill number has the form TH-<yyyyMMdd>-<serial>, where the serial comes from
            // GenerateSerialNo given 4 and the current time; it is set before the base load runs.
            _currentInfo.BillNo = string.Format("TH-{0}-{1}", DateTime.Now.ToString("yyyyMMdd"),
                                                GenerateSerialNo(4, DateTime.Now));

            base.LoadNewInfo();
        }

        public override void LoadModifyInfo()
        {
            // The base load runs first so that CurrentInfo is set before SuperiorInfo is read
            // below.
            base.LoadModifyInfo();
            
            CanCopyRecBill = false;
            
            // && binds tighter than ||, so products are locked in SimpleModify in every case, and
            // in Modify only when the bill is linked to a superior bill.
            if (_detailViewModelMode == DetailViewModelMode.SimpleModify ||
                _detailViewModelMode == DetailViewModelMode.Modify && CurrentInfo.SuperiorInfo != null)
                CanEditProd = false;
        }

        /// <summary>
        /// Subscriptions are made after the base load of the view, once the product lines exist;
        /// item property changes and collection changes both mark the bill as changed.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            if (CurrentInfo.UIProdInfos != null)
            {
                CurrentInfo.UIProdInfos.Foreach(x =>
                    {
                        x.SubscribeNotify(OnItemPropertyChanged);
                    });
                CurrentInfo.UIProdInfos.SubscribeCollectionNotify(OnProdInfosCollectionChanged);
            }
        }

        private void OnProdInfosCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // HasChanged is only ever set to true here; once it is set, later events return at
            // once.
            if (HasChanged) return;
            HasChanged = true;
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (HasChanged) return;
            HasChanged = true;
        }

        public BillInfo SuperiorInfo { get; set; }

        public override void Validate(RoutedEventArgs e)
        {
            var superiorInfo = _repository.GetMirror<ReceiverBillInfo>(_currentInfo.SuperiorInfo);
            if (superiorInfo != null && !superiorInfo.IsDeleted)
            {
                // Returned bills with this bill's BillNo are excluded, so its own saved quantities
                // don't count against it while it is being edited.
                if (superiorInfo.ReturnedBillInfos.Count(x => x.BillNo != CurrentInfo.BillNo) <= 0)
                {
                    // With no other returned bills, the limit is the received quantity at the same
                    // line index.
                    for (int i = 0; i < CurrentInfo.UIProdInfos.Count; i++)
                    {
                        var currentItem = CurrentInfo.UIProdInfos[i];
                        var receivedItem = superiorInfo.UIProdInfos[i];
                        if (currentItem.Quantity > receivedItem.ActualReceivedQuantity)
                        {
                            currentItem.IsQuantityError = true;
                        }
                        else
                        {
                            currentItem.IsQuantityError = false;
                        }
                    }
                }
                else
                {
                    // Otherwise the limit is the received quantity minus the sum of the other
                    // returned bills' quantities at the same index.
                    for (int i = 0; i < CurrentInfo.UIProdInfos.Count; i++)
                    {
                        var currentItem = CurrentInfo.UIProdInfos[i];
                        double quantity = 0;
                        foreach (var item in superiorInfo.ReturnedBillInfos.Where(x => x.BillNo != CurrentInfo.BillNo))
                        {
                            var temp = item.UIProdInfos[i];
                            quantity = quantity + temp.Quantity.Value;
                        }
                        if (currentItem.Quantity > (superiorInfo.UIProdInfos[i].ActualReceivedQuantity - quantity))
                        {
                            currentItem.IsQuantityError = true;
                        }
                        else
                        {
                            currentItem.IsQuantityError = false;
                        }
                    }
                }

            }
            base.Validate(e);
        }

        public override void Save()
        {
            // A bill whose lines are all null or zero is refused with a warning and nothing is
            // saved.
            if (IsAllQuantityZero())
            {
                MessageDialogView.ShowWarning(SelfView, "物品退货数量不能全部为0！");
                return;
            }

            // The receiver bill's server mirror is checked; if it is gone or deleted, the link is
            // dropped so the bill saves without it.
            if (_currentInfo.SuperiorInfo != null)
            {
                var superiorRepository = IocApp.Get<IReceiverBillRepository>();
                var serverInfo = superiorRepository.GetMirror<ReceiverBillInfo>(_currentInfo.SuperiorInfo);
                if (serverInfo == null || serverInfo.IsDeleted) _currentInfo.SuperiorInfo = null;
            }

            // An attachment failure stops the save before the bill itself is written.
            if (!SaveAttachment(UrlHelper.DocumentPath))
            {
                return;
            }
            base.Save();

            // After the bill is saved, units, reason, mode and project name are recorded as common
            // parameters; LoadNewestCommonParam reads the last three back.
            foreach (var item in _currentInfo.UIProdInfos)
            {
                SaveCommonParam(item.Unit, CommonParamType.Unit);
            }
            SaveCommonParam(_currentInfo.ReturnedReason, CommonParamType.ReceiveReason);
            SaveCommonParam(_currentInfo.ReturnedMode, CommonParamType.HandlingMode);
            SaveCommonParam(_currentInfo.ProjectName, CommonParamType.ProjectName);
            var proRepository = IocApp.Get<IProductRepository>();
            foreach (var info in _currentInfo.UIProdInfos)
            {
                // SingleOrDefault needs at most one product per ProdNo. A line whose product no
                // longer exists is skipped.
                var prod = proRepository.Query<ProdInfo>(x => x.ProdNo == info.ProdNo).SingleOrDefault();
                if (prod == null)
                    continue;
                // Adds the bill's supplier to each product that lacks it, so the supplier filter
                // in product selection includes the product next time.
                if (!prod.SupplierNos.Contains(_currentInfo.SupplierInfo.SupplierNo))
                {
                    prod.SupplierNos.Add(_currentInfo.SupplierInfo.SupplierNo);
                    proRepository.Save(prod, isImport: true);
                }
            }
            // The receiver bill is refreshed, then its purchase order gets its received quantities
            // recalculated and SetIgnoreOff is applied to it.
            if (_currentInfo.SuperiorInfo != null)
            {
                var recInfo = _currentInfo.SuperiorInfo as ReceiverBillInfo;
                _repository.Refresh(recInfo);
                foreach (var billInfo in recInfo.ReturnedBillInfos)
                {
                    foreach (var prodInfo in billInfo.ProdInfos)
                    {
                        var quantity = prodInfo.Quantity;
                    }
                }
                IocApp.Get<IPurchaseOrderBillListManagerViewModel>().CalculateReceiverQuantity(recInfo.SuperiorInfo);
                IocApp.Get<IPurchaseOrderBillDetailViewModel>().SetIgnoreOff(recInfo.SuperiorInfo);
            }

            // The message key is chosen by mode, and the view switches to the read-only detail.
            NavigateReadView<IReadReturnedBillDetailViewModel>(
                LanguageReader.GetValue(DetailViewModelMode == DetailViewModelMode.New
                                            ? "Message_NewSuccessfully"
                                            : "Message_ModifySuccessfully"));
        }

        /// <summary>
        /// Once a new bill is saved, the list filter switches to AllReturnedManager; a modified
        /// bill leaves the filter as it was.
        /// </summary>
        protected override void SelectedManagerWhenNewSaved()
        {
            if (DetailViewModelMode == DetailViewModelMode.New)
            {
                ContainerViewModel.ListManagerViewModel.FilterSelectedItemChanged(new RoutedPropertyChangedEventArgs
                                                                                      <object>(null,
                                                                                               "AllReturnedManager"));
            }
        }

        /// <summary>
        /// 判断退货的数量是不是全部为0
        /// </summary>
        /// <returns></returns>
        public bool IsAllQuantityZero()
        {
            // Null counts as zero. For an empty line list All returns true, so Save warns about
            // that case as well.
            return _currentInfo.UIProdInfos.All(x => x.Quantity.IsNullOrZero());
        }

        /// <summary>
        /// Resets the total and then adds each line's Amount, giving the same figure as
        /// SumAggregateAmount.
        /// </summary>
        public void SumAmount()
        {
            _currentInfo.AggregateAmount = new decimal(0);
            foreach (var prodInfo in _currentInfo.UIProdInfos)
            {
                CurrentInfo.AggregateAmount += prodInfo.Amount;
            }
        }

        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
            // A null parameter leaves the fields as they are; parameter types other than the three
            // below, such as Unit, are ignored.
            if(param == null)return;
            switch (paramType)
            {
                case CommonParamType.ReceiveReason:
                    _currentInfo.ReturnedReason = param.ParamName;
                    break;
                case CommonParamType.HandlingMode:
                    _currentInfo.ReturnedMode = param.ParamName;
                    break;
                case CommonParamType.ProjectName:
                    _currentInfo.ProjectName = param.ParamName;
                    break;
            }
        }

        /// <summary>
        /// Lists receiver bills newest first by BillNo. On selection, anything that isn't a
        /// ReceiverBillInfo is ignored. The chosen bill becomes _anotherInfo, which LoadNewInfo
        /// reads to build the returned bill. It is then passed to the receiver bill read view
        /// model's InitRead and Return, and this view closes.
        /// </summary>
        public override void CopyFromSuperiorBill()
        {
            var viewModel = IocApp.Get<IReceiverBillSelectionListManagerViewModel>();
            viewModel.InitInfoCollectionView(() =>
                                                 {
                                                     var repository = IocApp.Get<IReceiverBillRepository>();
                                                     return repository.Query<ReceiverBillInfo>(null, true).List();
                                                 }, "BillNo",
                                             ListSortDirection.Descending, x =>
                                                                               {
                                                                                   if(x == null)return;
                                                                                   var receiverBillInfo = x as ReceiverBillInfo;
                                                                                   if(receiverBillInfo == null)return;
                                                                                   _anotherInfo = (ReceiverBillInfo) x;
                                                                                   var receiverBillReadViewModel =
                                                                                       IocApp.Get<IReadReceiverBillDetailViewModel>();
                                                                                   receiverBillReadViewModel.InitRead(
                                                                                       _anotherInfo);
                                                                                   receiverBillReadViewModel
                                                                                       .Return();
                                                                                   TryClose();
                                                                               });
            ActivateItem(viewModel);
            _childView.WindowState = ChildViewState.Maximize;
        }

        protected override void SumAggregateAmount()
        {
            // Recomputes the bill total from all current lines; called after lines are copied or
            // removed.
            _currentInfo.AggregateAmount = _currentInfo.UIProdInfos.Sum(x => x.Amount);
        }

        /// <summary>
        /// Replaces one line with a single chosen product. Without a supplier number no filter is
        /// applied; otherwise only products whose SupplierNos contain the bill's supplier are
        /// listed. The callback closes the child view before anything else, so a cancelled choice
        /// (null) simply closes it. The last delegate shows the selection view maximised.
        /// </summary>
        public void OpenProductSelectionChildView(ProdInfoOfReturnedBillInfo currentProdInfo)
        {
            if (!CanEditProd)return;
            var viewModel = IocApp.Get<IProductSelectionListManagerViewModel>();
            viewModel.InitInfoCollectionView(list => () => GetSelectionList(list)
                                             , _currentInfo.SupplierInfo.SupplierNo == null
                                                   ? null
                                                   : new Func<object, bool>(p =>
                                                                                 p.SaftyGetProperty<bool, ProdInfo>(
                                                                                     info =>
                                                                                     _currentInfo.SupplierInfo.
                                                                                         SupplierNo == null ||
                                                                                     info.SupplierNos.Any(
                                                                                         x =>
                                                                                         x ==
                                                                                         _currentInfo.
                                                                                             SupplierInfo.
                                                                                             SupplierNo))), x =>
                                                                                                                {
                                                                                                                    CloseChildView
                                                                                                                        ();
                                                                                                                    if(x == null)return;
                                                                                                                    var item
                                                                                                                        =
                                                                                                                        (ProdInfo
                                                                                                                         )
                                                                                                                        x;
                                                                                                                    _currentInfo.ReplaceProdInfo(currentProdInfo,item);
                                                                                                                    // Only lines without a unit price take the reference
                                                                                                                    // price.
                                                                                                                    AddReferencePrice();
                                                                                                                }, () =>
                                                                                                                       {
                                                                                                                           ActivateItem
                                                                                                                               (viewModel
                                                                                                                                   );
                                                                                                                           _childView.WindowState = ChildViewState.Maximize;
                                                                                                                       });
        }

        /// <summary>
        /// Adds several chosen products, using the same supplier filter as single selection.
        /// </summary>
        public void OpenProductMultiSelectionChildView()
        {
            var viewModel = IocApp.Get<IProductMultiSelectionListManagerViewModel>();
            viewModel.InitInfoCollectionView(list => () => GetSelectionList(list)
                                             , _currentInfo.SupplierInfo.SupplierNo == null
                                                   ? null
                                                   : new Func<object, bool>(p =>
                                                                                 p.SaftyGetProperty<bool, ProdInfo>(
                                                                                     info =>
                                                                                     _currentInfo.SupplierInfo.
                                                                                         SupplierNo == null ||
                                                                                     info.SupplierNos.Any(
                                                                                         x =>
                                                                                         x ==
                                                                                         _currentInfo.
                                                                                             SupplierInfo.
                                                                                             SupplierNo))), x =>
                                                                                                                {
                                                                                                                    CloseChildView
                                                                                                                        ();
                                                                                                                    if(x == null)return;
                                                                                                                    var item
                                                                                                                        =
                                                                                                                        x as
                                                                                                                        IList
                                                                                                                            <
                                                                                                                                ProdInfo
                                                                                                                                >;
                                                                                                                    if(item == null||!item.Any())return;
                                                                                                                    // If the bill holds only its single blank line
                                                                                                                    // (empty ProdName), that line is removed first so
                                                                                                                    // the added products don't follow an empty row.
                                                                                                                    if(_currentInfo.UIProdInfos != null && _currentInfo.UIProdInfos.Count == 1 && _currentInfo.UIProdInfos[0].ProdName.IsNullOrEmpty())
                                                                                                                        _currentInfo.UIProdInfos.Clear();
                                                                                                                    _currentInfo.AddProdInfos(item);
                                                                                                                    AddReferencePrice();
                                                                                                                }, () =>
                                                                                                                       {
                                                                                                                           ActivateItem
                                                                                                                               (viewModel
                                                                                                                                   );
                                                                                                                           _childView.WindowState = ChildViewState.Maximize;
                                                                                                                       });
        }

        /// <summary>
        /// A null argument removes every selected line; ToList takes a snapshot first so that
        /// removals don't change the sequence being enumerated.
        /// </summary>
        public void RemoveProdInfos(ProdInfoOfReturnedBillInfo currentProdInfo)
        {
            if(currentProdInfo == null)
            {
                var notifyEntities = _currentInfo.UIProdInfos.ToList().Where(p => p.IsSelected);
                foreach(var entity in notifyEntities.ToList())
                {
                    _currentInfo.RemoveProdInfo(entity);
                }
            }
            else
                _currentInfo.RemoveProdInfo(currentProdInfo);

            // At least one blank line is kept so the grid always has a row to edit; the total is
            // then recomputed.
            if (_currentInfo.UIProdInfos.Count == 0)
            {
                _currentInfo.UIProdInfos.Add(ProdInfoOfReturnedBillInfo.New());
            }

            SumAggregateAmount();
        }

        /// <summary>
        /// Fills the unit price of each line that has none from its product's ReferencePrice, and
        /// leaves prices already set unchanged.
        /// </summary>
        private void AddReferencePrice()
        {
            var repository = IocApp.Get<IProductRepository>();
            foreach (var info in _currentInfo.UIProdInfos)
            {
                info.UnitPrice = info.UnitPrice == null
                                     ? repository.Query<ProdInfo>(prod => prod.ProdNo == info.ProdNo).SingleOrDefault().
                                           ReferencePrice
                                     : info.UnitPrice;
            }
        }

        /// <summary>
        /// Builds the supplier filter from the products on the bill. An empty ProdNo on the first
        /// line means no filter. Otherwise the distinct non-empty supplier numbers of all products
        /// on the bill are stored in ProdSupplierNos. Example: product A with {S1, S2} and product
        /// B with {S2, ""} give {S1, S2}. The returned predicate applies CheckRelation to each
        /// SupplierInfo.
        /// </summary>
        public override Func<object, bool> FuncSupFilter()
        {
            if (_currentInfo.UIProdInfos[0].ProdNo.IsNullOrEmpty())
                return null;
            var repository = IocApp.Get<IProductRepository>();
            ProdSupplierNos = (from c in _currentInfo.UIProdInfos
                               from p in repository.Query<ProdInfo>().List()
                               where c.ProdNo == p.ProdNo
                               from s in p.SupplierNos
                               select s).Distinct().Where(x => !string.IsNullOrEmpty(x)).ToList();
            return x => x.SaftyGetProperty<bool, SupplierInfo>(CheckRelation);
        }
    }
}
