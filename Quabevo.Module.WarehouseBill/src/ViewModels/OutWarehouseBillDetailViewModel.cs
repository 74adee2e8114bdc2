/*
 * Backs the view for creating, editing and viewing an outbound warehouse bill, and for
 * quick-creating one from an inbound bill. `_prodDiffWarehouses` holds a per-product stock change:
 * empty for a new bill, or the loaded quantities for an edited one. `PreUpdateWarehouse` subtracts
 * the current row quantities from that baseline, giving the net change to stock. `Save` rejects
 * all-zero bills, asks before stock turns negative, saves attachments, pushes the changes through
 * `UpdateWarehouse` to the warehouse list manager and then runs the base save. Product rows come
 * from child selection views and get reference prices when they have no unit price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.NH.Extensions;
using Quabevo.Core.NH.Extensions.DomainExtensions;
using Quabevo.Core.NH.NhHelpers.NhWorks;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Infrastructure;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Interface.Product;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Interface.WarehouseBill.Repositories;
using Quabevo.Module.Interface.WarehouseBill.ViewModels;
using Quabevo.Module.Bill.Base;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.Container;

namespace Quabevo.Module.WarehouseBill.ViewModels
{
    public partial class OutWarehouseBillDetailViewModel :
        BillDetailViewModel<OutWarehouseBillInfo>, IOutWarehouseBillDetailViewModel
    {
        public OutWarehouseBillDetailViewModel(IWarehouseBillRepository repository)
        {
            _repository = repository;
            // The three display names are the titles used for the new, modify and read modes of
            // the detail view.
            _newDiaplayName = "新建出库单";
            _modifyDiaplayName = "修改出库单";
            _readDiaplayName = "查看出库单详情";
        }

        protected override ProdInfoOfBill NewProdInfo
        {
            get { return ProdInfoOfOutWarehouse.New(); }
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return IocApp.Get<IContainerWarehouseBillManagerViewModel>(); }
        }

        protected override void OnInitialize()
        {
            // Only New and Modify load data here; any other mode relies on the base initialization
            // alone. The total is summed after the base call.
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
            SumAmount();
        }

        /// <summary>
        /// Per-product-number stock change. Positive values add stock and negative values remove
        /// it. It is rebuilt in `LoadNewInfo` and `LoadModifyInfo` and replaced by
        /// `CheckProdWarehouse` or `SaveFromAnotherBill` before stock is written.
        /// </summary>
        IDictionary<string, decimal> _prodDiffWarehouses;

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            if (CurrentInfo.UIProdInfos != null)
            {
                // Any property change on a loaded row, or any add or remove in the row collection,
                // sets `HasChanged` once. Later events return early.
                CurrentInfo.UIProdInfos.Foreach(item =>
                {
                    item.SubscribeNotify((sender, e) =>
                    {
                        if (HasChanged)
                        {
                            return;
                        }
                        HasChanged = true;
                    });
                }
                );
                CurrentInfo.UIProdInfos.SubscribeCollectionNotify((sender, e) =>
                {
                    if (HasChanged)
                    {
                        return;
                    }
                    HasChanged = true;
                }
                );
            }
        }

        public void SumAmount()
        {
            CurrentInfo.AggregateAmount = 0;
            // Sums over `ProdInfos`, while `SumAggregateAmount` sums over `UIProdInfos`.
            foreach (var item in _currentInfo.ProdInfos)
            {
                CurrentInfo.AggregateAmount += item.Amount;
            }
        }

        public override void LoadNewInfo()
        {
            // A new bill starts from an empty baseline, so each product's change is just minus its
            // quantity.
            _prodDiffWarehouses = new Dictionary<string, decimal>();
            if (_anotherInfo == null)
            {
                CurrentInfo = OutWarehouseBillInfo.New();
                _currentInfo.AddProdInfo(ProdInfoOfOutWarehouse.New());
                IocApp.Get<IOurInfoRepository>().Query<OurInfo>().List().FirstOrDefault(); //缓存预取 
            }
            else if (_anotherInfo is OutWarehouseBillInfo)
            {
                // Copying from another outbound or inbound bill turns off `CanCopyRecBill`. If
                // `_anotherInfo` is any other type, `CurrentInfo` is left as it was.
                CurrentInfo = OutWarehouseBillInfo.Copy(_anotherInfo as OutWarehouseBillInfo);
                CanCopyRecBill = false;
            }
            else if (_anotherInfo is EnterWarehouseBillInfo)
            {
                CurrentInfo = OutWarehouseBillInfo.Copy(_anotherInfo as EnterWarehouseBillInfo);
                CanCopyRecBill = false;
            }
            // Bill number is "CK-", the current date as yyyyMMdd, "-", then the serial from
            // `GenerateSerialNo(4, now)`. It is set for every branch, copies included.
            _currentInfo.BillNo = String.Format("CK-{0}-{1}", DateTime.Now.ToString("yyyyMMdd"), GenerateSerialNo(4, DateTime.Now));
            base.LoadNewInfo();
        }

        public override void LoadModifyInfo()
        {
            // Runs the base load first, because the grouping below reads `CurrentInfo.ProdInfos`.
            base.LoadModifyInfo();

            _prodDiffWarehouses = new Dictionary<string, decimal>();
            // The baseline is the quantity this bill already took out, added back. For example,
            // rows P1×2 and P1×3 group to {P1: 5}. Null quantities count as 0.
            var tmp =
                from c in CurrentInfo.ProdInfos
                group c by c.ProdNo
                    into g
                    select new
                    {
                        ProdNo = g.Key,
                        Quantity =
                    g.Sum(a => a.Quantity ?? 0)
                    };
            _prodDiffWarehouses = tmp.ToDictionary(x => x.ProdNo, y => (decimal)y.Quantity);
            CanCopyRecBill = false;
        }

        /// <summary>
        /// True by default. It becomes false once the bill is a copy or is being modified.
        /// </summary>
        private bool _canCoyRecBill = true;
        public bool CanCopyRecBill
        {
            get { return _canCoyRecBill; }
            private set { _canCoyRecBill = value; }
        }

        private void UpdateWarehouse()
        {
            var resultCollection = new List<WarehouseInfo>();
            var prods = _repository.Query<WarehouseInfo>().List();
            foreach (var item in _prodDiffWarehouses)
            {
                // Products whose net change is zero are skipped and not written.
                if (item.Value == 0)
                {
                    continue;
                }
                var realkc = prods.FirstOrDefault(c => c.ProdNo == item.Key);
                // A product with no stock record gets a new record whose `NowQuantity` is the
                // change itself, usually negative for outbound. `IsDemo` comes from the matching
                // bill row.
                if (realkc == null)
                {
                    realkc = WarehouseInfo.New();
                    realkc.ProdNo = item.Key;
                    realkc.NowQuantity = item.Value;
                    if (CurrentInfo != null && CurrentInfo.UIProdInfos != null)
                    {
                        var prod = CurrentInfo.UIProdInfos.FirstOrDefault(prod1 => prod1.ProdNo == item.Key);
                        if (prod != null)
                        {
                            realkc.IsDemo = prod.IsDemo;
                        }
                    }
                }
                else
                {
                    // Null stock counts as 0. For example, `NowQuantity` 4 with change -6 gives
                    // -2. Because stock went from positive to negative, `IsIgnoreRemind` is reset
                    // to false.
                    var temp = (realkc.NowQuantity ?? 0) + item.Value;
                    if (realkc.NowQuantity > 0 && temp < 0 && realkc.IsIgnoreRemind)
                    {
                        realkc.IsIgnoreRemind = false;
                    }
                    realkc.NowQuantity = temp;
                }
                resultCollection.Add(realkc);
            }
            // Every changed or new stock record is handed to the warehouse list manager in one
            // call.
            IocApp.Get<IWarehouseInfoListManagerViewModel>().ModifyInfos(resultCollection);
        }

        public bool IsAllQuantityZero()
        {
            // Also true for an empty row list, so a bill with no rows is rejected too.
            return _currentInfo.UIProdInfos.All(x => x.Quantity.IsNullOrZero());
        }

        public override void Save()
        {
            if (IsAllQuantityZero())
            {
                MessageDialogView.ShowWarning(SelfView, "出库数量不能全部为0！", MessageDialogButton.Ok);
                return;
            }

            // `CheckProdWarehouse` replaces `_prodDiffWarehouses` with the combined changes. The
            // loaded baseline is kept so a failed attachment save can restore it. Otherwise the
            // next Save would subtract the row quantities a second time.
            var loadedProdDiffWarehouses = _prodDiffWarehouses;
            if (!CheckProdWarehouse())
            {
                return;
            }

            if (!SaveAttachment(UrlHelper.DocumentPath))
            {
                _prodDiffWarehouses = loadedProdDiffWarehouses;
                return;
            }

            // Stock is written before the base save, and only after the negative-stock check and
            // the attachment save both succeed.
            UpdateWarehouse(); 
            base.Save();
            // The chosen out reason is stored as a common parameter, and the view then switches to
            // read mode with a success message for New or Modify.
            SaveCommonParam(_currentInfo.OutReason, CommonParamType.OutReason);
            NavigateReadView<IReadOutWarehouseBillDetailViewModel>(LanguageReader.GetValue(DetailViewModelMode == DetailViewModelMode.New ? "Message_NewSuccessfully" : "Message_ModifySuccessfully"));
        }

        public bool CheckProdWarehouse()
        {
            // Works on a fresh dictionary so `_prodDiffWarehouses` stays unchanged if the user
            // cancels.
            Dictionary<string, decimal> prodDiffWarehouses = null;
            PreUpdateWarehouse(ref prodDiffWarehouses);

            var wareHouses = _repository.Query<WarehouseInfo>().List();
            // Left-joins each change to its stock record, with a missing record counting as 0. It
            // then pairs the rows back with their change through a constant key and filters on
            // matching `ProdNo`. A product is flagged only when current stock is at least 0 and
            // stock plus change is below 0. For example, 3 + (-5) = -2 is flagged, while stock
            // already at -1 is not.
            var intoWarehouseQuery =
                (
                     from ui in prodDiffWarehouses
                     join kc in wareHouses on ui.Key equals kc.ProdNo into tmp
                     from realkc in tmp.DefaultIfEmpty()
                     select new { ProdNo = ui.Key, NowQuantity = realkc == null ? 0 : realkc.NowQuantity }
                ).Join(prodDiffWarehouses, c => 1, d => 1,
                             (c, d) => new { c, d }).Where(a => a.c.ProdNo == a.d.Key && a.c.NowQuantity + a.d.Value < 0 && a.c.NowQuantity >= 0);
            var notEnoughAmount = intoWarehouseQuery.Select(a => new { a.d.Key }); 

            if (notEnoughAmount.Count() != 0)
            {
                var message = string.Empty;
                // In a mode other than New or Modify the warning text stays empty.
                switch (DetailViewModelMode)
                {
                    case DetailViewModelMode.New:
                        message = "出库后会出现物品负库存现象，确定出库？";
                        break;
                    case DetailViewModelMode.Modify:
                        message = "修改后物品会出现负库存现象，确定修改？";
                        break;
                }
                // Only an explicit No aborts. Any other answer keeps the new changes and returns
                // true.
                if (MessageDialogResult.No == MessageDialogView.ShowWarning(SelfView, message))
                {
                    return false;
                }
            }
            _prodDiffWarehouses = prodDiffWarehouses;
            return true;
        }

        protected override void SumAggregateAmount()
        {
            _currentInfo.AggregateAmount = _currentInfo.UIProdInfos.Sum(x => x.Amount);
        }

        #region 物品选择界面选择组
        public void OpenProductSelectionChildView(ProdInfoOfOutWarehouse currentProdInfo)
        {
            var viewModel = IocApp.Get<IProductSelectionListManagerViewModel>();
            // The callback closes the child view first. On a selection it swaps the clicked row
            // for the chosen product and then fills missing prices. The second delegate opens the
            // child window. A non-null selection that is not a `ProdInfo` throws at the cast.
            viewModel.InitInfoCollectionView(CreateProductSource, null, obj =>
            {
                CloseChildView();
                if (obj == null)
                {
                    return;
                }
                var selectedProdInfo = (ProdInfo)obj;
                _currentInfo.ReplaceProdInfo(currentProdInfo, selectedProdInfo);
                AddReferencePrice();
            }, () =>
            {
                ActivateItem(viewModel);
                _childView.WindowState = ChildViewState.Open;
            }, null);
        }

        public void OpenProductMultiSelectionChildView()
        {
            var viewModel = IocApp.Get<IProductMultiSelectionListManagerViewModel>();
            viewModel.InitInfoCollectionView(CreateMultiProductSource, null, obj =>
            {
                CloseChildView();
                if (obj == null)
                {
                    return;
                }
                var currentProdInfos = obj as IList<ProdInfo>;

                if (currentProdInfos == null || !currentProdInfos.Any())
                {
                    return;
                }
                // A single row with an empty name is the blank starter row, so it is removed and
                // the selected products take its place instead of following it.
                if (_currentInfo.UIProdInfos != null && _currentInfo.UIProdInfos.Count == 1 && _currentInfo.UIProdInfos[0].ProdName.IsNullOrEmpty())
                {
                    _currentInfo.UIProdInfos.Clear();
                }
                _currentInfo.AddProdInfos(currentProdInfos);
                AddReferencePrice();
            }, () =>
            {
                ActivateItem(viewModel);
                _childView.WindowState = ChildViewState.Open;
            }, null);
        }
        #endregion



        public void RemoveProdInfos(ProdInfoOfOutWarehouse currentProdInfo)
        {
            // A null argument means "remove every row marked `IsSelected`". Both `ToList` calls
            // snapshot the rows so removal does not change the collection being enumerated.
            if (currentProdInfo == null)
            {
                var query = _currentInfo.UIProdInfos.ToList().Where(p => p.IsSelected);
                foreach (var item in query.ToList())
                {
                    _currentInfo.RemoveProdInfo(item);
                }
            }
            else
            {
                _currentInfo.RemoveProdInfo(currentProdInfo);
            }
            // At least one blank row is kept so the grid never ends up empty.
            if (_currentInfo.UIProdInfos.Count == 0) _currentInfo.UIProdInfos.Add(ProdInfoOfOutWarehouse.New());
            SumAggregateAmount();
        }



        private void AddReferencePrice()
        {
            var jobService = IocApp.Get<IProductRepository>();
            foreach (var info in _currentInfo.UIProdInfos)
            {
                // Only rows without a unit price are filled, so prices the user typed are kept.
                // `SingleOrDefault` throws if more than one product shares the number.
                if (info.UnitPrice != null) continue;
                var refProd = jobService.Query<ProdInfo>(prod => prod.ProdNo == info.ProdNo).SingleOrDefault();
                if (refProd != null)
                    info.UnitPrice = refProd.ReferencePrice;
            }
        }

        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
            if (param == null)
            {
                return;
            }
            // A null parameter is ignored, and only the out-reason type is applied to the bill.
            switch (paramType)
            {
                case CommonParamType.OutReason:
                    _currentInfo.OutReason = param.ParamName;
                    break;
            }
        }

        public override void SaveFromAnotherBill(object info)
        {
            // Only an inbound bill triggers the quick create; other objects are ignored.
            // `LoadNewInfo` copies it and resets the baseline to empty.
            if (info is EnterWarehouseBillInfo)
            {
                _anotherInfo = info;
                LoadNewInfo();
                CurrentInfo.OutDate = (info as EnterWarehouseBillInfo).EnterDate; 
                SumAmount();
                LoadCommonParamList(CommonParamType.OutReason);
                // The default out reason is added to the common parameters only if it is not
                // already among them.
                var defaultOutReason = "生产领用";
                if (OutReasonParams == null || OutReasonParams.Count(param => param.ParamName == defaultOutReason) <= 0)
                {
                    SaveCommonParam(defaultOutReason, CommonParamType.OutReason);
                }
                CurrentInfo.IsQuickNew = true;
                CurrentInfo.OutReason = defaultOutReason;

                // Stock is updated straight from the row quantities, with no negative-stock prompt
                // and no attachment step, before the base save.
                Dictionary<string, decimal> prodDiffWarehouses = null;
                PreUpdateWarehouse(ref prodDiffWarehouses);
                _prodDiffWarehouses = prodDiffWarehouses;
                UpdateWarehouse();
                base.Save();
                var manager = IocApp.Get<IOutWarehouseBillListManagerViewModel>();
                // If the list manager has no collection view yet, it reloads everything. Otherwise
                // the new bill is appended to the list it already shows.
                if (manager.InfoCollectionView == null)
                {
                    manager.RefreshData();
                }
                else
                {
                    manager.AddInfo(CurrentInfo);
                }
            }
        }
        private void PreUpdateWarehouse(ref Dictionary<string, decimal> prodDiffWarehouses)
        {
            // The incoming value is overwritten with a copy of the baseline. Each row then
            // subtracts its quantity, with null counting as 0 but still adding the key. For
            // example, baseline {P1: 5} with rows P1×8 and P2×2 gives {P1: -3, P2: -2}.
            prodDiffWarehouses = _prodDiffWarehouses.ToDictionary(x => x.Key, y => y.Value);

            foreach (var item in CurrentInfo.UIProdInfos)
            {
                if (prodDiffWarehouses.ContainsKey(item.ProdNo))
                {
                    prodDiffWarehouses[item.ProdNo] += (decimal)(item.Quantity.HasValue ? -item.Quantity.Value : 0);
                }
                else
                {
                    prodDiffWarehouses.Add(item.ProdNo, (decimal)(item.Quantity.HasValue ? -item.Quantity.Value : 0));
                }
            }
        }
    }
}
