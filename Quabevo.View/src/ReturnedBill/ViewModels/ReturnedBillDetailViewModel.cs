/*
 * Backs the screen that creates, edits and saves a return slip for goods received. A new slip
 * starts blank, as a copy of another return slip, or from a receiving bill; in that last case each
 * line starts with the quantity still returnable. Lines are paired by index with the receiving
 * bill's lines and with the lines of its other return slips, so all of them must have the same
 * line count, and a mismatch throws. Validate flags lines that exceed what is still returnable and
 * OnAfterValidate blocks the save on them. Save then writes the slip, stores common parameters and
 * recalculates the linked purchase order's received quantities.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Quabevo.Core.Common;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Returned;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.Receiver;
using Quabevo.View.Interface.ReturnedBill;
using Quabevo.Core.WPF.Common.LanguageEx;
using System.Windows.Controls;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using SOACaller = Quabevo.Core.Common.SOACaller;

namespace Quabevo.View.ReturnedBill.ViewModels
{
    /// <summary>
    /// Detail view model for a return slip, with editable product lines; the base class supplies
    /// the shared bill load, validate and save steps.
    /// </summary>
    class ReturnedBillDetailViewModel :
      BillDetailViewModelWithProd<ReturnedBillInfo, ProdInfoOfReturnedBillInfo>, IReturnedBillDetailViewModel
    {
        /// <summary>
        /// Holds the same service as CurBillService, typed so the return-specific calls
        /// (GetMaxCount, GetProdInfoOfReturnedBills) can be made.
        /// </summary>
        protected IReturnedBillInfoService _returnedBillInfoService;

        public override IContainerManagerViewModel ContainerViewModel
        {
            // Resolved through ClassFactory on every read rather than cached.
            get { return ClassFactory.GetInstance<IContainerReceiverBillManagerViewModel>(); }
        }



        /// <summary>
        /// Starts true and is cleared when the lines come from a receiving bill or the slip being
        /// edited has a superior bill.
        /// </summary>
        private bool _canEditProd = true;

        /// <summary>
        /// When set, the supplier picker offers only suppliers of the slip's products.
        /// </summary>
        public bool IsProdsSupplierMatch { get; set; } = true;
        /// <summary>
        /// ComboBox物品名称是否能被选择
        /// </summary>
        public bool CanEditProd
        {
            get { return _canEditProd; }
            set
            {
                _canEditProd = value;
                NotifyOfPropertyChange(() => CanEditProd);
            }
        }

        /// <summary>
        /// Starts true and is cleared once the slip is a copy or is being modified, so a second
        /// source cannot be linked.
        /// </summary>
        private bool _canCoyRecBill = true;

        /// <summary>
        /// 关联单据时能否可以选择入库单
        /// </summary>
        public bool CanCopyRecBill
        {
            get { return _canCoyRecBill; }
            set
            {
                _canCoyRecBill = value;
                NotifyOfPropertyChange(() => CanCopyRecBill);
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="returnedBillInfoService"></param>
        public ReturnedBillDetailViewModel(IReturnedBillInfoService returnedBillInfoService,
            ISupplierInfoService supplierInfoService, ICommonParamService commonParamService)
        {

            // CurBillService is the service the base class uses; the three display names are the
            // window titles for the new, modify and read modes.
            CurBillService = returnedBillInfoService;
            _returnedBillInfoService = returnedBillInfoService;
            SupplierInfoService = supplierInfoService;
            CommonParamService = commonParamService;
            _newDiaplayName = "新建退货单";
            _modifyDiaplayName = "修改退货单";
            _readDiaplayName = "查看退货单详情";
        }

        public override void LoadNewInfo()
        {


            // No source bill: a blank slip gets one empty line so the grid has a row to edit.
            if (_anotherInfo == null)
            {
                CurrentInfo = ReturnedBillInfo.New();
                _currentInfo.AddProdInfo(ProdInfoOfReturnedBillInfo.New());
            }
            else
            {
                if (_anotherInfo is ReturnedBillInfo)
                {
                    // Copying another return slip keeps its lines and quantities, and linking a
                    // receiving bill is then disabled.
                    CurrentInfo = ReturnedBillInfo.Copy(_anotherInfo);
                    CanCopyRecBill = false;
                }
                else
                {
                    // The source is a receiving bill: a full mirror with lines is loaded, and the
                    // lines are locked to it because quantities are matched by index.
                    ReceiverBillInfo copyReceiverBillInfo = ClassFactory.GetInstance<IReceiverBillInfoService>().GetMirror(_anotherInfo as ReceiverBillInfo, true);
                    _isNotRelated = false;
                    // CurrentInfo must be set before the next call, because
                    // GetReceiverBillInfoWithProds compares counts against its lines.
                    CurrentInfo = ReturnedBillInfo.Copy(copyReceiverBillInfo);
                    copyReceiverBillInfo = GetReceiverBillInfoWithProds(copyReceiverBillInfo);
                    CalReturnedQuantity(copyReceiverBillInfo);
                    CanCopyRecBill = false;
                    CanEditProd = false;
                }
                // The total is recomputed only after the copied or computed amounts are in place.
                this.SumAggregateAmount();
            }
            long count = _returnedBillInfoService.GetMaxCount();
            // The bill number is "TH-", the current date as yyyyMMdd, then a 4-wide serial that
            // GenerateSerialNo builds from the stored maximum count.
            _currentInfo.BillNo = string.Format("TH-{0}-{1}", DateTime.Now.ToString("yyyyMMdd"), this.GenerateSerialNo(count, 4, DateTime.Now));
            // The base step runs last so it sees the finished CurrentInfo and bill number.
            base.LoadNewInfo();
        }

        public override void LoadModifyInfo()
        {

            // Base setup runs first, then CurrentInfo is replaced by the copy that GetMirror
            // returns with its lines loaded.
            base.LoadModifyInfo();
            this.CurrentInfo = _returnedBillInfoService.GetMirror(_currentInfo, true);
            CanCopyRecBill = false;
            // Products are locked in New mode, or when a modified slip is tied to a superior bill,
            // whose line order must stay intact.
            if (DetailViewModelMode == DetailViewModelMode.New ||
                    (DetailViewModelMode == DetailViewModelMode.Modify && CurrentInfo.SuperiorInfo != null))
            {
                CanEditProd = false;
            }
        }

        protected override void OnViewLoaded(object view)
        {

            base.OnViewLoaded(view);
            if (_currentInfo.UIProdInfos != null)
            {
                // Each line present at load time gets a property subscription, and adding or
                // removing lines is caught by the collection subscription below.
                _currentInfo.UIProdInfos.Foreach(item =>
                {
                    item.SubscribeNotify((sender, e) =>
                    {
                        // The first change marks the slip dirty, and later notifications return
                        // early.
                        if (HasChanged) return;
                        this.HasChanged = true;
                    }, this);
                });

                _currentInfo.UIProdInfos.SubscribeCollectionNotify((sender, e) =>
                {
                    if (HasChanged) return;
                    this.HasChanged = true;
                }, this);
            }
        }

        /// <summary>
        /// 获取要返回的单据的入库单详情，物品详情
        /// </summary>
        /// <param name="receiverBillInfo"></param>
        private ReceiverBillInfo GetReceiverBillInfoWithProds(ReceiverBillInfo receiverBillInfo)
        {

            // The receiving bill must have as many lines as the new slip, otherwise index pairing
            // in CalReturnedQuantity would misalign.
            if (receiverBillInfo.UIProdInfos == null || receiverBillInfo.UIProdInfos.Count != _currentInfo.UIProdInfos.Count)
                throw new Exception(string.Format("上级单据 {0} 物品数目异常", receiverBillInfo.BillNo));

            // Loads the lines of every return slip already made against this receiving bill, and
            // each must also match the line count.
            receiverBillInfo.ReturnedBillInfos.Foreach(returnedBill =>
            {
                returnedBill.ProdInfos = _returnedBillInfoService.GetProdInfoOfReturnedBills(returnedBill.BillNo);
                if (returnedBill.ProdInfos == null || returnedBill.ProdInfos.Count != _currentInfo.UIProdInfos.Count)
                    throw new Exception(string.Format("单据 {0} 物品数目异常", returnedBill.BillNo));
            });
            return receiverBillInfo;
        }

        /// <summary>
        /// 计算剩余退货数量
        /// </summary>
        /// <param name="receiverBillInfo"></param>
        private void CalReturnedQuantity(ReceiverBillInfo receiverBillInfo)
        {

            // For each line index i, the remaining quantity is the received quantity minus the sum
            // of line i over the earlier return slips. Example: received 10, earlier returns 3 and
            // 4, so 3 remains; at a unit price of 2.5 the amount is 7.5.
            for (var i = 0; i < _currentInfo.ProdInfos.Count; i++)
            {
                var returnQuantity = 0M;
                if (receiverBillInfo.ReturnedBillInfos != null && receiverBillInfo.ReturnedBillInfos.Count > 0)
                {
                    returnQuantity = returnQuantity + receiverBillInfo.ReturnedBillInfos.Sum(childBill =>
                    {
                        // A line with no quantity in an earlier return counts as 0.
                        if (childBill.ProdInfos[i].Quantity == null)
                        {
                            return 0;
                        }
                        else
                        {
                            return childBill.ProdInfos[i].Quantity.Value;
                        }

                    });
                }
                // If ActualReceivedQuantity is null the difference is null, the comparison below
                // fails, and the quantity becomes 0.
                _currentInfo.ProdInfos[i].Quantity = receiverBillInfo.ProdInfos[i].ActualReceivedQuantity - returnQuantity;
                // Clamps at 0 when earlier returns exceed what was received, e.g. 5 received and 6
                // returned gives 0, not -1.
                _currentInfo.ProdInfos[i].Quantity = _currentInfo.ProdInfos[i].Quantity > 0 ? _currentInfo.ProdInfos[i].Quantity : 0;

                // A missing unit price counts as 0, so the amount is 0 rather than null.
                _currentInfo.ProdInfos[i].Amount = _currentInfo.ProdInfos[i].Quantity.Value *
                    (_currentInfo.ProdInfos[i].UnitPrice.HasValue ? _currentInfo.ProdInfos[i].UnitPrice.Value : 0M);
            }
        }

        protected override ProdInfoOfBill NewProdInfo
        {
            // Used by the base class whenever a blank line is added.
            get { return ProdInfoOfReturnedBillInfo.New(); }
        }

        /// <summary>
        /// 计算合计金额
        /// </summary>
        protected override void SumAggregateAmount()
        {

            // Each line is rounded to 2 decimals, midpoint away from zero, before summing; for
            // example, 1.005 and 2.125 become 1.01 and 2.13, which total 3.14.
            _currentInfo.AggregateAmount = _currentInfo.UIProdInfos.Sum(x => decimal.Round(x.Amount, 2, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// 移除物品
        /// </summary>
        /// <param name="currentProdInfo"></param>
        public void RemoveProdInfos(ProdInfoOfReturnedBillInfo currentProdInfo)
        {

            // A null argument removes every selected line, and the selection is copied to a list
            // first because RemoveProdInfo changes the collection.
            if (currentProdInfo == null)
            {
                var prodToRemove = _currentInfo.UIProdInfos.ToList().Where(p => p.IsSelected).ToList();
                foreach (var item in prodToRemove.ToList())
                {
                    _currentInfo.RemoveProdInfo(item);
                }
            }
            else
            {
                _currentInfo.RemoveProdInfo(currentProdInfo);
            }
            // Keeps at least one empty line so the grid never becomes empty.
            if (_currentInfo.UIProdInfos.Count == 0)
                _currentInfo.UIProdInfos.Add(ProdInfoOfReturnedBillInfo.New());

            this.SumAggregateAmount();
        }

        /// <summary>
        /// 添加单价不齐全物品，并加入参考单价
        /// </summary>
        /// <param name="prod"></param>
        public override void AddReferencePrice(ProdInfo prod)
        {

            // Only lines of this product that have no unit price are filled, so prices already
            // entered are kept.
            List<ProdInfoOfReturnedBillInfo> prods =
                _currentInfo.UIProdInfos.Where(x => x.ProdNo == prod.ProdNo && !x.UnitPrice.HasValue).ToList();
            if (prods == null || !prods.Any())
                return;
            // The product is looked up once, and only when at least one line needs a price.
            var model = ClassFactory.GetInstance<IProdInfoService>().GetProdInfo(prod.ProdNo);
            if (model == null) return;
            foreach (var p in prods)
            {
                p.UnitPrice = model.ReferencePrice;
            }
        }

        public override void AddReferencePrice(ProdInfoOfReturnedBillInfo prod)
        {

            // Fills a single line's price from the product's reference price, and only when it has
            // none.
            if (!prod.UnitPrice.HasValue)
            {
                var model = ClassFactory.GetInstance<IProdInfoService>().GetProdInfo(prod.ProdNo);
                if (model != null)
                    prod.UnitPrice = model.ReferencePrice;
            }
        }

        /// <summary>
        /// 通过过滤和关联商品的供应商过滤供应商
        /// </summary>
        /// <returns></returns>
        public override Func<object, bool> FuncSupFilter()
        {
            // Returns no filter (null) when the first line has no product yet.
            if (_currentInfo.UIProdInfos[0].ProdNo.IsNullOrEmpty())
                return null;

            // Pairs every line with every loaded product, keeps the pairs whose ProdNo matches,
            // and collects their distinct, non-empty supplier numbers into ProdSupplierNos.
            ProdSupplierNos = _currentInfo.UIProdInfos.SelectMany(c => ListDataFactory.GetInstance().UILoadpros(LoadType.OtherModule), (c, p) => new { c, p })
                                                    .SelectMany(a => a.p.Supplier_Nos, (a, s) => new { a, s })
                                                    .Where(a => a.a.c.ProdNo == a.a.p.ProdNo)
                                                    .Select(a => a.s).Distinct()
                                                    .Where(x => !string.IsNullOrEmpty(x)).ToList();
            // A supplier passes when the slip has no operator or the supplier's HandlerName
            // contains it, and, if IsProdsSupplierMatch is on, when its SupplierNo is among
            // ProdSupplierNos. With an empty operator and matching off, every supplier passes.
            return _x =>
            {
                var model = _x as SupplierInfo;
                return
                    (string.IsNullOrEmpty(this.CurrentInfo.Operator) || (model.HandlerName != null && model.HandlerName.Contains(this.CurrentInfo.Operator)))
                    &&
                    (IsProdsSupplierMatch ? this.ProdSupplierNos.Contains(model.SupplierNo) : true)
                   ;
            };
        }

        /// <summary>
        /// 自动加载供应商最近一次的退货原因等信息
        /// </summary>
        /// <param name="supplierName"></param>
        protected override void LoadLastestInfo(string supplierName)
        {

            // Picks the most recently updated return slip whose SupplierName equals the given
            // name.
            var latestBill = _returnedBillInfoService.GetListByCondition<ReturnedBillInfo>("SupplierName", supplierName, isEqual: true).OrderByDescending(tr => tr.UpdatedTime).FirstOrDefault();
            if (latestBill != null)
            {
                // Each field is copied only when still empty, so values the user has typed are
                // kept.
                if (this.CurrentInfo.ReturnedReason.IsNullOrEmpty())
                    this.CurrentInfo.ReturnedReason = latestBill.ReturnedReason;
                if (this.CurrentInfo.ReturnedMode.IsNullOrEmpty())
                    this.CurrentInfo.ReturnedMode = latestBill.ReturnedMode;
                if (this.CurrentInfo.ReturnedDescription.IsNullOrEmpty())
                    this.CurrentInfo.ReturnedDescription = latestBill.ReturnedDescription;
                if (this.CurrentInfo.ProjectName.IsNullOrEmpty())
                    this.CurrentInfo.ProjectName = latestBill.ProjectName;
                if (this.CurrentInfo.Remarks.IsNullOrEmpty())
                    this.CurrentInfo.Remarks = latestBill.Remarks;
            }
        }

        /// <summary>
        /// 计算合计金额
        /// </summary>
        public void SumAmount()
        {

            // Adds the unrounded amounts, unlike SumAggregateAmount: 1.005 and 2.125 give 3.130
            // here.
            _currentInfo.AggregateAmount = 0;
            foreach (var prod in _currentInfo.UIProdInfos)
            {
                _currentInfo.AggregateAmount += prod.Amount;
            }
        }

        /// <summary>
        /// 加载最新参数
        /// </summary>
        /// <param name="paramType"></param>
        /// <param name="param"></param>
        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
            // A null parameter leaves the slip unchanged, and only the reason and mode types are
            // applied; any other type is ignored.
            if (param == null) return;
            switch (paramType)
            {
                case CommonParamType.ReturnedReason:
                    this._currentInfo.ReturnedReason = param.ParamName;
                    break;
                case CommonParamType.ReturnedMode:
                    this._currentInfo.ReturnedMode = param.ParamName;
                    break;
                default:
                    break;
            }
        }

        public override void CopyFromSuperiorBill()
        {

            // Opens the receiving bill picker, sorted by BillNo descending; a pick that is not a
            // ReceiverBillInfo is ignored.
            IReceiverBillSelectionListManagerViewModel listManagerViewModel = ClassFactory.GetInstance<IReceiverBillSelectionListManagerViewModel>();
            listManagerViewModel.InitInfoCollectionView(() => ListDataFactory.GetInstance().ReceiverBillInfos.ToObservableCollection(),
                                                        "BillNo", ListSortDirection.Descending, x =>
                                                        {
                                                            ReceiverBillInfo model = x as ReceiverBillInfo;
                                                            if (model == null) return;
                                                            IReadReceiverBillDetailViewModel readReceiverBillDetailViewModel = ClassFactory.GetInstance<IReadReceiverBillDetailViewModel>();
                                                            // The picked bill opens in its read view, where
                                                            // Return() is called, and then this screen closes.
                                                            readReceiverBillDetailViewModel.InitRead(model);
                                                            readReceiverBillDetailViewModel.Return();
                                                            TryClose();
                                                        }
                                                        );
            ActivateItem(listManagerViewModel);
            // The picker's child view is shown maximized.
            _childView.WindowState = ChildViewState.Maximized;
        }

        /// <summary>
        ///  验证，数据修改后要求验证所有物品退货数量
        /// </summary>
        /// <param name="e"></param>
        public override void Validate(RoutedEventArgs e)
        {


            var receiverBillInfoService = ClassFactory.GetInstance<IReceiverBillInfoService>();
            // The quantity check runs only when the superior receiving bill still exists and is
            // not deleted.
            var receiverBillInfo = receiverBillInfoService.GetRelativeEntity(_currentInfo.SuperiorInfo as ReceiverBillInfo);
            if (receiverBillInfo != null && !receiverBillInfo.IsDeleted)
            {
                if (receiverBillInfo.UIProdInfos == null || receiverBillInfo.UIProdInfos.Count != _currentInfo.UIProdInfos.Count)
                    throw new Exception(string.Format("上级单据 {0} 物品数目异常", receiverBillInfo.BillNo));

                receiverBillInfo.ReturnedBillInfos.Foreach(returnedBill =>
                {
                    // This slip's own stored lines are skipped, so editing a saved slip does not
                    // count its old quantities against itself.
                    if (returnedBill.BillNo != _currentInfo.BillNo)
                    {
                        returnedBill.ProdInfos = _returnedBillInfoService.GetProdInfoOfReturnedBills(returnedBill.BillNo);
                        if (returnedBill.ProdInfos == null || returnedBill.ProdInfos.Count != _currentInfo.UIProdInfos.Count)
                            throw new Exception(string.Format("单据 {0} 物品数目异常", returnedBill.BillNo));
                    }
                });

                // The other return slips against the same receiving bill, whose quantities are
                // subtracted below.
                List<ReturnedBillInfo> childBills = receiverBillInfo.ReturnedBillInfos.Where(bill => bill.BillNo != _currentInfo.BillNo).ToList();
                for (int i = 0; i < _currentInfo.UIProdInfos.Count; i++)
                {
                    var prodInfo = _currentInfo.UIProdInfos[i];
                    // Line i summed over the other slips, with missing quantities counted as 0.
                    var returnQuantity = childBills.Select(_ => _.UIProdInfos[i].Quantity.GetValueOrDefault(0)).Sum();

                    // A line is flagged when its quantity exceeds received minus other returns:
                    // received 10 and returned 6 elsewhere leaves 4, so entering 5 flags it. Every
                    // line is reset each pass, so cleared errors disappear.
                    if (prodInfo.Quantity.GetValueOrDefault(0) > (receiverBillInfo.UIProdInfos[i].ActualReceivedQuantity.GetValueOrDefault(0) - returnQuantity))
                    {
                        prodInfo.IsQuantityError = true;
                    }
                    else
                    {
                        prodInfo.IsQuantityError = false;
                    }
                }
            }

            // The base validation runs after the flags are set, and OnAfterValidate then reads
            // them.
            base.Validate(e);
        }

        /// <summary>
        /// A line flagged by Validate (more than is still returnable) stops the save.
        /// </summary>
        protected override bool OnAfterValidate(RoutedEventArgs e)
        {
            // Any flagged line shows the warning, marks the event handled and stops the save.
            if (_currentInfo.UIProdInfos.Any(x => x.IsQuantityError))
            {
                MessageDialogView.ShowWarning(SelfView, "Validation_InfoIsWrong");
                e.Handled = true;
                return false;
            }
            return base.OnAfterValidate(e);
        }

        /// <summary>
        /// 保存
        /// </summary>
        public override void Save()
        {

            // A slip whose lines are all empty or zero is rejected before anything is written.
            if (IsAllQuantityZero())
            {
                MessageDialogView.ShowWarning(SelfView, "物品退货数量不能全部为0！");
                return;
            }
            // Attachments are saved first, and if that fails nothing else is saved.
            if (!base.SaveAttachment(SOACaller.UrlHelper.DocumentPath))
                return;
            base.Save();
            // Common parameters and product-supplier links are stored before the slip itself.
            SaveOthers();
            // The service writes ProdInfos; the lines edited on screen are in UIProdInfos.
            _currentInfo.ResetObservableCollection();
            _returnedBillInfoService.Save(_currentInfo);
            // Reloads the list so the saved slip appears.
            this.RefreshCollection();

            // When the slip came from a receiving bill, the purchase order above that bill has its
            // received quantities recalculated and SetIgnoreOff applied to it.
            if (_currentInfo.SuperiorInfo != null)
            {
                IReceiverBillInfoService receiverBillInfoService = ClassFactory.GetInstance<IReceiverBillInfoService>();
                ReceiverBillInfo receiverBillInfo = receiverBillInfoService.GetRelativeEntity(_currentInfo.SuperiorInfo as ReceiverBillInfo);
                ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>().CalculateReceiverQuantity(receiverBillInfo.SuperiorInfo);
                ClassFactory.GetInstance<IPurchaseOrderBillDetailViewModel>().SetIgnoreOff(receiverBillInfo.SuperiorInfo);
            }

            // Switches to the read view, with the success message key chosen by whether the slip
            // was new or modified.
            this.NavigateReadView<IReadReturnedBillDetailViewModel>
             (DetailViewModelMode == Core.ViewModelComponent.ViewModels.DetailViewModelMode.New ? ScreenViewModel.GetLanguageValue("Message_NewSuccessfully") : ScreenViewModel.GetLanguageValue("Message_ModifySuccessfully"));

        }

        /// <summary>
        ///  保存其它
        /// </summary>
        private void SaveOthers()
        {

            // Each line's unit is stored as a common unit parameter.
            foreach (var item in _currentInfo.UIProdInfos)
            {
                this.SaveCommonParam(item.Unit, CommonParamType.UnitParam);
            }
            this.SaveCommonParam(_currentInfo.ReturnedReason, CommonParamType.ReturnedReason);
            this.SaveCommonParam(_currentInfo.ReturnedMode, CommonParamType.ReturnedMode);
            // Records the slip's supplier against every product number on the slip.
            ClassFactory.GetInstance<IProdInfoService>().AddRelation(_currentInfo.SupplierInfo,
                _currentInfo.UIProdInfos.Select(prod => prod.ProdNo).ToList());
        }

        protected override void SelectedManagerWhenNewSaved()
        {

            // After a new slip is saved, the list's filter is switched to "AllReturnedManager"
            // through a dynamic call that is resolved at runtime.
            if (this.DetailViewModelMode == Core.ViewModelComponent.ViewModels.DetailViewModelMode.New)
                ((dynamic)ContainerViewModel.ListManagerViewModel).FilterSelectedItemChanged(new RoutedPropertyChangedEventArgs<object>(null, "AllReturnedManager"));
        }

        /// <summary>
        /// 物品数量是否全部为0
        /// </summary>
        /// <returns>数量全为0时返回true，否则返回false</returns>
        public bool IsAllQuantityZero()
        {

            // Null and zero both count as zero, and a slip with no lines also returns true.
            return _currentInfo.UIProdInfos.All(x => x.Quantity.IsNullOrZero());
        }

        /// <summary>
        /// 从入库单批量退货
        /// </summary>
        public void BatchReturnProdsFromReceiverBill()
        {


            var receiverBillInfoService = ClassFactory.GetInstance<IReceiverBillInfoService>();
            // Works through the receiving bills that GetViewList(false, 0, 1000) returns, making
            // one new return slip per bill.
            var list = ClassFactory.GetInstance<IReceiverBillInfoService>().GetViewList(false, 0, 1000);
            foreach (var item in list)
            {
                // Each bill becomes the source, so LoadNewInfo computes its remaining returnable
                // quantities.
                _anotherInfo = item;
                DetailViewModelMode = Core.ViewModelComponent.ViewModels.DetailViewModelMode.New;
                LoadNewInfo();
                // A bill with nothing left to return stops the whole batch, while slips saved for
                // earlier bills stay saved.
                if (IsAllQuantityZero())
                {
                    MessageDialogView.ShowWarning(SelfView, "物品退货数量不能全部为0！");
                    return;
                }
                if (!base.SaveAttachment(SOACaller.UrlHelper.DocumentPath))
                    return;
                base.Save();
                SaveOthers();
                // Saved without resetting the collection, refreshing the list or navigating, so
                // the loop can continue.
                _returnedBillInfoService.Save(_currentInfo);

                if (_currentInfo.SuperiorInfo != null)
                {
                    ReceiverBillInfo receiverBillInfo = receiverBillInfoService.GetRelativeEntity(_currentInfo.SuperiorInfo as ReceiverBillInfo);
                    ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>().CalculateReceiverQuantity(receiverBillInfo.SuperiorInfo);
                    ClassFactory.GetInstance<IPurchaseOrderBillDetailViewModel>().SetIgnoreOff(receiverBillInfo.SuperiorInfo);
                }
            }
            // The success message appears only when every bill has been processed.
            MessageDialogView.ShowSuccess(SelfView, "批量添加退货单成功！");
        }

        /// <summary>
        /// Scrolls the bill viewer down by addoffset pixels (default 30) from its current offset;
        /// exceptions are caught and discarded, so a view without that member simply doesn't
        /// scroll.
        /// </summary>
        public override void HandleScrollViewer(object viewer, int addoffset = 30)
        {
            try
            {
                ((dynamic)viewer).BillViewer.ScrollViewer.ScrollToVerticalOffset(((dynamic)viewer).BillViewer.ScrollViewer.VerticalOffset + addoffset);
            }
            catch (Exception)
            {

            }
        }
    }
}
