/*
 * Backs the screen that creates, edits and shows a receipt bill with its product lines. A new
 * receipt is filled in by LoadNewInfo from one of three sources, chosen by _anotherInfo, which
 * must be set before that call: nothing, an earlier receipt, or a purchase order. Each line's
 * amount comes from its actual received quantity, unit price and deduction, and the bill total is
 * the sum of those amounts. Save runs its checks in order, writes the bill, then updates common
 * params, supplier links, delivery addresses and the source purchase order, and can create an
 * enter-warehouse bill. The state shared by these methods is _currentInfo, _anotherInfo and
 * HasChanged, which come from the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.View.Interface.Receiver;
using Quabevo.Data.Service;
using Quabevo.Data.Entity;
using Caliburn.Micro;
using Quabevo.Core.Container;
using System.Linq.Expressions;
using Quabevo.Module.Bill.Base;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;
using Quabevo.View.Interface.WarehouseBill;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.View.Interface.Supplier;
using Quabevo.Core.WPF.Common.Extensions;
using System.Windows.Controls;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.ReceiverBill.ViewModels
{
    /// <summary>
    /// The overrides here plug into the load, save and sum flow of the generic base class, which
    /// holds _currentInfo, _anotherInfo, HasChanged and the current DetailViewModelMode.
    /// </summary>
    internal class ReceiverBillDetailViewModel : BillDetailViewModelWithProd<ReceiverBillInfo, ProdInfoOfReceiverBillInfo>, IReceiverBillDetailViewModel
    {
        /// <summary>
        /// Kept in its own field as well as in CurBillService, so the receipt-only calls
        /// (GetMaxCount, GetListByCondition, Save) need no cast.
        /// </summary>
        protected IReceiverBillInfoService ReceiverBillInfoService;
        protected IPurchaseOrderService PurchaseOrderService;
        /// <summary>
        /// When true, Save first requires that every stock count is finished, then creates an
        /// enter-warehouse bill from this receipt. LoadNewInfo sets it from the app setting through
        /// the field, so loading does not set HasChanged.
        /// </summary>
        private bool _isEnterWarehouse;
        /// <summary>
        /// Cleared when the receipt comes from another bill or is opened for modifying. While it is
        /// false, IsShowCopyOrderInReceiveGuideKnown is false.
        /// </summary>
        private bool _canCopyFrom = true;
        /// <summary>
        /// Set to false for receipts made from a purchase order, and for modified receipts that
        /// have a superior bill or are opened read-only.
        /// </summary>
        private bool _canEditProd = true;

        public override IContainerManagerViewModel ContainerViewModel
        {
            // Resolved from ClassFactory on each get; SelectedManagerWhenNewSaved reaches the list
            // manager through it.
            get { return ClassFactory.GetInstance<IContainerReceiverBillManagerViewModel>(); }
        }

        /// <summary>
        /// The receipt service also becomes CurBillService for the base class. The three names are
        /// the titles for the new, modify and read modes.
        /// </summary>
        public ReceiverBillDetailViewModel( IReceiverBillInfoService receiverBillInfoService, ISupplierInfoService supplierInfoService, IPurchaseOrderService purchaseOrderService, ICommonParamService commonParamService)
        {
            ReceiverBillInfoService = receiverBillInfoService;
            CurBillService = receiverBillInfoService;
            SupplierInfoService = supplierInfoService;
            PurchaseOrderService = purchaseOrderService;
            CommonParamService = commonParamService;
            _newDiaplayName = "新建收货单";
            _modifyDiaplayName = "修改收货单";
            _readDiaplayName = "查看收货单详情";
        }

        protected override void OnInitialize()
        {
            // If ISysAdminParamService can't be resolved, ProvinceList stays null.
            LoadProvinces();
            base.OnInitialize();
            // This property is computed on read and has no setter that raises change events, so
            // bindings are told here to read it again.
            NotifyOfPropertyChange(() => IsShowCopyOrderInReceiveGuideKnown);
        }

        public bool CanCopyFrom
        {
            get { return _canCopyFrom; }
            set
            {
                _canCopyFrom = value;
                NotifyOfPropertyChange(() => CanCopyFrom);
            }
        }
        public override ReceiverBillInfo CurrentInfo
        {
            get
            {
                return base.CurrentInfo;
            }
            // Each new info gets its own province handler, tied to this view model. A null value
            // is still stored by the base before the early return.
            set
            {
                base.CurrentInfo = value;
                if (_currentInfo == null)
                {
                    return;
                }
                _currentInfo.SubscribeNotify((s, e) =>
                {
                    switch (e.PropertyName)
                    {
                        case "ReceiverProvinceCode":
                            // A change of province resets the city code to "-1", so a city picked
                            // under the old province doesn't stay. For this reason, every code
                            // path here that fills an address sets the province before the city.
                            _currentInfo.ReceiverCityCode = "-1";
                            break;
                    }
                }, this);
            }
        }
        public bool CanEditProd
        {
            get { return _canEditProd; }
            set
            {
                _canEditProd = value;
                NotifyOfPropertyChange(() => CanEditProd);
            }
        }

        public bool IsEnterWarehouse
        {
            get { return _isEnterWarehouse; }
            set
            {
                _isEnterWarehouse = value;
                NotifyOfPropertyChange(() => IsEnterWarehouse);
                // A user toggle counts as an edit. This differs from LoadNewInfo, which writes the
                // field directly.
                HasChanged = true;
            }
        }

        public bool IsShowCopyOrderInReceiveGuideKnown
        {
            get
            {
                // The copy guide is shown only for a receipt with no superior bill, while copying
                // is allowed and the user hasn't marked the guide as known. The setting is read
                // from AppSetting on every get.
                if ((_currentInfo != null && _currentInfo.SuperiorInfo != null) || CanCopyFrom == false)
                {
                    return false;
                }
                var setting = AppSetting.LoadData();
                return !setting.CopyOrderInReceiveGuideKnown;
            }
        }

        public override void LoadNewInfo()
        {
            // With no source bill, the receipt starts with one empty product line, and its
            // receiver address comes from our stored info. SetOurInfoBeforeSave writes that info
            // on each save.
            if (_anotherInfo == null)
            {
                CurrentInfo = ReceiverBillInfo.New();
                _currentInfo.AddProdInfo(ProdInfoOfReceiverBillInfo.New());
                var ourInfo = ClassFactory.GetInstance<IOurInfoService>().GetOurInfo();
                if (ourInfo != null)
                {
                    CurrentInfo.ReceiverProvinceCode = ourInfo.OurProvinceCode;
                    CurrentInfo.ReceiverProvinceText = ourInfo.OurProvinceText;
                    CurrentInfo.ReceiverCityCode = ourInfo.OurCityCode;
                    CurrentInfo.ReceiverCityText = ourInfo.OurCityText;
                    CurrentInfo.DeliveryAddress = ourInfo.OurAddress;
                }
 
            }
            else
            {
                //收货单来自于采购单或者复制以前的收货单
                CanCopyFrom = false;
                // Copying an earlier receipt leaves its lines editable. Only copying from a
                // purchase order locks them.
                if (_anotherInfo is ReceiverBillInfo) //复制以前的收货单
                {
                    CurrentInfo = ReceiverBillInfo.Copy(_anotherInfo);
                }
                else //采购单转收货单
                {
                    // The loop below pairs lines by index, so it relies on Copy giving the same
                    // lines, in the same order, as the mirrored purchase order.
                    var currentPurchaseOrderInfo = ClassFactory.GetInstance<IPurchaseOrderService>().GetMirror(_anotherInfo as PurchaseOrderBillInfo, true);
                    ClassFactory.GetInstance<IPurchaseOrderBillDetailViewModel>().SetSex(currentPurchaseOrderInfo);
                    CurrentInfo = ReceiverBillInfo.Copy(currentPurchaseOrderInfo);
                    for (int i = 0; i < CurrentInfo.ProdInfos.Count; i++)
                    {
                        var curProd = CurrentInfo.ProdInfos[i];
                        // Outstanding quantity = ordered − already received, with null taken as 0.
                        // Example: ordered 10 and received 4 gives 6. Ordered 10 and received 12
                        // gives −2, which the next line clamps to 0.
                        curProd.ActualReceivedQuantity = (currentPurchaseOrderInfo.ProdInfos[i].Quantity ?? 0) - (currentPurchaseOrderInfo.ProdInfos[i].ReceiverQuantity ?? 0);
                        CurrentInfo.ProdInfos[i].ActualReceivedQuantity = CurrentInfo.ProdInfos[i].ActualReceivedQuantity > 0 && CurrentInfo.ProdInfos[i].ActualReceivedQuantity != null ? CurrentInfo.ProdInfos[i].ActualReceivedQuantity : 0;

                        // The two-argument SumAmount is used here because HasChanged is still
                        // false on a new bill, and the one-argument overload would skip the
                        // amount.
                        SumProductCount(CurrentInfo.ProdInfos[i]);
                        SumAmount(_currentInfo.ProdInfos[i], true);
                    }

                    _isNotRelated = false;
                    // Lines from a purchase order follow that order, so the user can't edit them.
                    CanEditProd = false;
                }
            }

            //自动生成编号规则：SH-yyyyMMdd-4位自然数顺序（不可修改）
            var maxId = ReceiverBillInfoService.GetMaxCount();
            // The prefix and the date text are built here. The running serial comes from the base
            // class, using the service's current max count and a width of 4.
            _currentInfo.BillNo = "SH-" + DateTime.Now.ToString("yyyyMMdd") + "-" + base.GenerateSerialNo(maxId, 4, DateTime.Now);
            // The base load runs after the number is assigned.
            base.LoadNewInfo();
            var setting = AppSetting.LoadData();
            _isEnterWarehouse = setting.ReceiverNeedEnterWarehouse;
            // This runs last, so when a main delivery address exists it replaces whatever address
            // the blank, copied or purchase-order path set above.
            LoadAddress();
        }

        /// <summary>
        /// 填充默认的收货人地址信息
        /// </summary>
        private void LoadAddress()
        {
            // Takes the first delivery address whose IsMain is 1. If there is none, the address
            // set earlier in LoadNewInfo stays.
            var firstAddress = ReceiverBillInfoService.GetListByCondition<DeliveryAddress>("IsMain", 1, false, true).FirstOrDefault();
            if (firstAddress != null)
            {
                CurrentInfo.DeliveryAddress = firstAddress.ReceiverAddress;
                CurrentInfo.ReceiverProvinceCode = firstAddress.ReceiverProvinceCode;
                CurrentInfo.ReceiverProvinceText = firstAddress.ReceiverProvinceText;
                CurrentInfo.ReceiverCityCode = firstAddress.ReceiverCityCode;
                CurrentInfo.ReceiverCityText = firstAddress.ReceiverCityText;
            }
        }

        public override void LoadModifyInfo()
        {
            base.LoadModifyInfo();
            // The loaded bill is replaced by the service's mirror of it. Because this goes through
            // the CurrentInfo setter, the province handler is attached to the mirror.
            CurrentInfo = ReceiverBillInfoService.GetMirror(_currentInfo, true);

            CanCopyFrom = false;
            // Lines stay locked for a receipt made from another bill, and in read-only mode.
            if (CurrentInfo.SuperiorInfo != null || DetailViewModelMode == DetailViewModelMode.ReadOnly)
            {
                CanEditProd = false;
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            if (CurrentInfo.UIProdInfos != null)
            {
                // Each existing line, and the line collection itself, sets HasChanged on its first
                // event. Later events return early, so the flag is only raised once.
                CurrentInfo.UIProdInfos.Foreach(item =>
                {
                    item.SubscribeNotify((sender, e) =>
                    {
                        if (HasChanged)
                        {
                            return;
                        }
                        HasChanged = true;
                    }, this);
                });
                CurrentInfo.UIProdInfos.SubscribeCollectionNotify((sender, e) =>
                {
                    if (HasChanged)
                    {
                        return;
                    }
                    HasChanged = true;
                }, this);
            }
        }

        /// <summary>
        /// This creates and saves a receipt without the editor. It calls base.Save, not this
        /// class's Save, so the checks for zero quantities, subordinate bills and stock counts are
        /// skipped, and so are common params, addresses and the enter-warehouse bill.
        /// </summary>
        public void SaveFromAnotherBill(object info)
        {
            _anotherInfo = info;
            LoadNewInfo();
            CurrentInfo.IsQuickNew = true;
            if (_anotherInfo is PurchaseOrderBillInfo)
            {
                // When the source is a purchase order, its delivery deadline becomes the receipt
                // date.
                CurrentInfo.ReceiverDate = ((PurchaseOrderBillInfo)_anotherInfo).DeliveryDeadlineDate;                   
            }
            base.Save();
            ReceiverBillInfoService.Save(_currentInfo);
            ClassFactory.GetInstance<IReceiverBillListManagerViewModel>().AddInfo(_currentInfo);
        }

        /// <summary>
        /// 加载最新的常用参数
        /// </summary>

        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
            // A null param leaves the field as it is. Param types other than the four listed, such
            // as UnitParam, are ignored.
            if (param == null)
            {
                return;
            }
            switch (paramType)
            {
                case CommonParamType.DeliveryMode:
                    _currentInfo.DeliveryMode = param.ParamName;
                    break;
                case CommonParamType.InvoiceType:
                    _currentInfo.InvoiceType = param.ParamName;
                    break;
                case CommonParamType.PaymentMode:
                    _currentInfo.PaymentMode = param.ParamName;
                    break;
                case CommonParamType.PaymentConvention:
                    _currentInfo.PaymentConvention = param.ParamName;
                    break;
            }
        }

        public void SumProductCount(ProdInfoOfReceiverBillInfo current)
        {
            // Difference = planned quantity − actual received, with null taken as 0. Example: 10
            // planned and 6 received gives 4.
            current.DifferentQuantity = (current.Quantity == null ? 0 : current.Quantity) - (current.ActualReceivedQuantity == null ? 0 : current.ActualReceivedQuantity);

            // Points SumPath at DifferentQuantity and announces it, so the summed column follows
            // the difference.
            SumPath = "DifferentQuantity";
            NotifyOfPropertyChange(() => this.SumPath);
        }

        public override void SumAmount(ProdInfoOfBill prodInfo)
        {
            // Skipped until the user has changed something, so values loaded from storage aren't
            // recalculated on open.
            if (!HasChanged)
            {
                return;
            }
            // Amount = actual received × unit price − deduction, with null taken as 0. Example: 6
            // × 2.50 − 1.00 = 14.00. The cast fails for a line that isn't
            // ProdInfoOfReceiverBillInfo.
            prodInfo.Amount = decimal.Multiply(((ProdInfoOfReceiverBillInfo)prodInfo).ActualReceivedQuantity == null ? 0 : (decimal)((ProdInfoOfReceiverBillInfo)prodInfo).ActualReceivedQuantity, prodInfo.UnitPrice == null ? 0 : (decimal)prodInfo.UnitPrice) - (prodInfo.DeductAmount == null ? 0 : prodInfo.DeductAmount.Value);
            SumAggregateAmount();
        }

        public override void SumAmount(ProdInfoOfBill prodInfo, bool isManual)
        {
            // Same formula as the overload above, but without the HasChanged guard. The isManual
            // argument is not read.
            prodInfo.Amount = decimal.Multiply(((ProdInfoOfReceiverBillInfo)prodInfo).ActualReceivedQuantity == null ? 0 : (decimal)((ProdInfoOfReceiverBillInfo)prodInfo).ActualReceivedQuantity, prodInfo.UnitPrice == null ? 0 : (decimal)prodInfo.UnitPrice) - (prodInfo.DeductAmount == null ? 0 : prodInfo.DeductAmount.Value);
            SumAggregateAmount();
        }

        protected override void LoadAddressInfo(Quabevo.Data.Entity.DeliveryAddress selectedAddress)
        {
            if (selectedAddress == null || CurrentInfo == null)
            {
                return;
            }
            CurrentInfo.ReceiverProvinceCode = selectedAddress.ReceiverProvinceCode;
            CurrentInfo.ReceiverProvinceText = selectedAddress.ReceiverProvinceText;
            CurrentInfo.ReceiverCityCode = selectedAddress.ReceiverCityCode;
            CurrentInfo.ReceiverCityText = selectedAddress.ReceiverCityText;
            // The placeholder "无" is stored as an empty delivery address.
            CurrentInfo.DeliveryAddress = selectedAddress.ReceiverAddress == "无" ? string.Empty : selectedAddress.ReceiverAddress;
        }

        public override void SetOurInfoBeforeSave(OurInfo ourInfo)
        {
            base.SetOurInfoBeforeSave(ourInfo);
            // The receipt's receiver address is stored as our info, which LoadNewInfo uses to
            // pre-fill the next blank receipt.
            ourInfo.OurProvinceCode = CurrentInfo.ReceiverProvinceCode;
            ourInfo.OurProvinceText = CurrentInfo.ReceiverProvinceText;
            ourInfo.OurCityCode = CurrentInfo.ReceiverCityCode;
            ourInfo.OurCityText = CurrentInfo.ReceiverCityText;
            ourInfo.OurAddress = CurrentInfo.DeliveryAddress;
        }

        private bool IsAllQuantityZero()
        {
            // An empty line list also gives true, because All over no items is true, so Save
            // refuses a receipt without lines.
            return CurrentInfo.UIProdInfos.All(x => x.ActualReceivedQuantity == null
                                        || x.ActualReceivedQuantity == 0);
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        public void SaveSetting()
        {
            var setting = AppSetting.LoadData();
            setting.ReceiverNeedEnterWarehouse = this.IsEnterWarehouse;
            setting.SaveData();
        }

        /// <summary>
        /// The checks run in this order: finished stock counts (only when entering the warehouse),
        /// no subordinate bills when not new, not all quantities zero, then attachments. Each
        /// failing check stops the save before anything is written.
        /// </summary>
        public override void Save()
        {
            if (_isEnterWarehouse && CheckBillChkFinished(false) == false)
            {
                MessageDialogView.ShowWarning(SelfView, "系统中存在未盘点结束的盘点单，无法新增入库单，请去掉“直接生成入库单”勾选后再进行保存操作！", MessageDialogButton.OK);
                return;
            }
            if (DetailViewModelMode != DetailViewModelMode.New
                && CurrentInfo.SubordinateInfos != null
                && CurrentInfo.SubordinateInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(SelfView, "该收货单已经发生了业务，不能进行修改！", MessageDialogButton.OK);
                return;
            }
            if (IsAllQuantityZero())
            {
                MessageDialogView.ShowWarning(SelfView, "物品实收数量不能全部为0！", MessageDialogButton.OK);
                return;
            }
            // A failed attachment save stops here with no further message from this method.
            if (SaveAttachment(Quabevo.Core.Common.SOACaller.UrlHelper.DocumentPath) == false)
            {
                return;
            }
            // The base save runs before the receipt service writes the bill.
            base.Save();
            // The service writes ProdInfos; the lines edited on screen are in UIProdInfos.
            _currentInfo.ResetObservableCollection();
            ReceiverBillInfoService.Save(_currentInfo);
            SaveOthers();
            var prodInfoService = ClassFactory.GetInstance<IProdInfoService>();
            // Every product on the receipt gets this supplier as its default supplier. The
            // supplier list is then reloaded so it shows the change.
            prodInfoService.SetDefaultSuppliers(this.CurrentInfo.UIProdInfos.Select(tr => tr.ProdNo).ToList(), CurrentInfo.SupplierInfo, false);
            var supplierListManagerViewModel= ClassFactory.GetInstance<INormalSupplierListManagerViewModel>();
            supplierListManagerViewModel.InitData();
            SupplierInfoService.SetSuppliersDefaultValue(CurrentInfo.SupplierInfo, CurrentInfo);
            base.SaveMainContacter(); 

            // Both purchase-order calls get the superior bill, which is null for receipts not made
            // from an order.
            ClassFactory.GetInstance<IPurchaseOrderBillDetailViewModel>().SetIgnoreOff(CurrentInfo.SuperiorInfo);  
            ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>().CalculateReceiverQuantity(_currentInfo.SuperiorInfo);
            base.RefreshCollection();

            // The success text is looked up by key, depending on whether the receipt was new or
            // modified.
            string message = Quabevo.Core.WPF.Common.LanguageEx.LanguageReader.GetValue(DetailViewModelMode == DetailViewModelMode.New ? "Message_NewSuccessfully" : "Message_ModifySuccessfully");

            if (_isEnterWarehouse)
            {
                var vmWarehouseEnter = ClassFactory.GetInstance<IEnterWarehouseBillDetailViewModel>();
                vmWarehouseEnter.SaveFromAnotherBill(CurrentInfo);
                // When an enter-warehouse bill is created, this fixed text replaces the looked-up
                // message.
                message = "已成功新建收货单，同时成功新建一条入库单";
            }

            NavigateReadView<IReadReceiverBillDetailViewModel>(message);
        }

        private void SaveOthers()
        {
            // The enter-warehouse choice is loaded only for a new receipt, so only then is it stored
            // as the default for the next one.
            if (DetailViewModelMode == DetailViewModelMode.New)
                this.SaveSetting();

            // The unit of each line is stored as a common param, along with the four bill-level
            // params below.
            foreach (var item in _currentInfo.UIProdInfos)
            {
                this.SaveCommonParam(item.Unit, Data.Entity.CommonParamType.UnitParam);
            }
            this.SaveCommonParam(_currentInfo.DeliveryMode, CommonParamType.DeliveryMode);
            this.SaveCommonParam(_currentInfo.PaymentMode, CommonParamType.PaymentMode);
            this.SaveCommonParam(_currentInfo.PaymentConvention, CommonParamType.PaymentConvention);
            this.SaveCommonParam(_currentInfo.InvoiceType, CommonParamType.InvoiceType);
            //保存供应商物品配置
            ClassFactory.GetInstance<IProdInfoService>().AddRelation(CurrentInfo.SupplierInfo, CurrentInfo.UIProdInfos.Select(prod => prod.ProdNo).ToList());
            SaveDeliveryAddresss();
        }

        private void SaveDeliveryAddresss()
        {
             var deliveryAddressService = ClassFactory.GetInstance<IDeliveryAddressService>();
            var deliveryAddresses = deliveryAddressService.GetDeliveryAddresses().ToList();

            // An address counts as known only if the province code, city code and address text all
            // match.
            var result = deliveryAddresses.Where(tr => tr.ReceiverProvinceCode == CurrentInfo.ReceiverProvinceCode
                                               && tr.ReceiverCityCode == CurrentInfo.ReceiverCityCode
                                               && tr.ReceiverAddress == CurrentInfo.DeliveryAddress).ToList();
            if (result.Count > 0)
            {
                return;
            }
            // Once 20 addresses are stored, new ones are no longer saved.
            if (deliveryAddresses.Count() >= 20)
            {
                return;
            }
            var deliveryAddress = DeliveryAddress.New();
            deliveryAddress.ReceiverAddress = CurrentInfo.DeliveryAddress;
            deliveryAddress.ReceiverProvinceCode = CurrentInfo.ReceiverProvinceCode;
            deliveryAddress.ReceiverProvinceText = CurrentInfo.ReceiverProvinceText;
            deliveryAddress.ReceiverCityCode = CurrentInfo.ReceiverCityCode;
            deliveryAddress.ReceiverCityText = CurrentInfo.ReceiverCityText;

            deliveryAddressService.Save(deliveryAddress);
        }

        protected override void SelectedManagerWhenNewSaved()
        {
            if (DetailViewModelMode == DetailViewModelMode.New)
            {
                // FilterSelectedItemChanged is bound at run time through dynamic. If the list
                // manager lacks it, a runtime binder exception is thrown.
                dynamic listManagerViewModel = ContainerViewModel.ListManagerViewModel;
                listManagerViewModel.FilterSelectedItemChanged(new System.Windows.RoutedPropertyChangedEventArgs<object>(null, "AllReceiverManager"));
            }
        }

        public IList<SysAdminParam> ProvinceList
        {
            get;
            private set;
        }
        private void LoadProvinces()
        {
            var _sysAdminParamService = ClassFactory.GetInstance<ISysAdminParamService>();
            if (_sysAdminParamService != null)
            {
                // The true argument goes to LoadProvincesCities unchanged.
                ProvinceList = _sysAdminParamService.LoadProvincesCities(true);
            }
        }

        protected override ProdInfoOfBill NewProdInfo
        {
            // The base uses this to create an empty line of the receipt's own line type.
            get { return ProdInfoOfReceiverBillInfo.New(); }
        }

        /// <summary>
        /// 统计整单金额
        /// </summary>
        protected override void SumAggregateAmount()
        {
            // Each line is rounded to 2 places, away from zero, before summing. Example: 1.005 and
            // 2.125 become 1.01 and 2.13, so the total is 3.14, while rounding their sum would
            // give 3.13.
            _currentInfo.AggregateAmount = _currentInfo.UIProdInfos.Sum(x => decimal.Round(x.Amount, 2, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// 移除单个/多个货品信息
        /// </summary>
        /// <param name="currentProdInfo"></param>
        public void RemoveProdInfos(ProdInfoOfReceiverBillInfo currentProdInfo)
        {
            if (currentProdInfo == null)
            {
                // A null argument means all selected lines are removed. The ToList calls take a
                // snapshot, so removing does not change the sequence being iterated.
                var removeItems = _currentInfo.UIProdInfos.ToList().Where(p => p.IsSelected);
                foreach (var item in removeItems.ToList())
                {
                    _currentInfo.RemoveProdInfo(item);
                }
            }
            else
            {
                _currentInfo.RemoveProdInfo(currentProdInfo);
            }
            // At least one empty line is always kept, so the grid is never left empty.
            if (_currentInfo.UIProdInfos.Count == 0)
            {
                _currentInfo.UIProdInfos.Add(ProdInfoOfReceiverBillInfo.New());
            }
            SumAggregateAmount();
        }

        public override void AddReferencePrice(ProdInfo prod)
        {
            // Only lines with the same product number and no price are filled. The user's prices
            // are kept.
            var addPriceItems = CurrentInfo.UIProdInfos.Where(x => x.ProdNo == prod.ProdNo && x.UnitPrice == null).ToList();
            if (addPriceItems == null || !addPriceItems.Any())
            {
                return;
            }
            // The product is looked up once for all matching lines. If it isn't found, nothing
            // changes.
            var prodInfo = ClassFactory.GetInstance<IProdInfoService>().GetProdInfo(prod.ProdNo);
            if (prodInfo != null)
            {
                foreach (var item in addPriceItems)
                {
                    item.UnitPrice = prodInfo.ReferencePrice;
                }
            }
        }

        public override void AddReferencePrice(ProdInfoOfReceiverBillInfo prod)
        {
            // A price the user has already set is kept. Only a null price gets the reference
            // price.
            if (prod.UnitPrice == null)
            {
                prod.UnitPrice = ClassFactory.GetInstance<IProdInfoService>().GetProdInfo(prod.ProdNo).ReferencePrice;
            }
        }
        public override Func<object, bool> FuncSupFilter()
        {
            // Only the first line is checked. When it has no product, no supplier filter is built.
            if (string.IsNullOrEmpty(CurrentInfo.UIProdInfos[0].ProdNo))
            {
                return null;
            }
            // The supplier numbers come from every loaded product whose number matches any line.
            // They are made distinct, and null or empty numbers are dropped.
            ProdSupplierNos = (from c in (CurrentInfo.UIProdInfos.SelectMany(c => ListDataFactory.GetInstance().UILoadpros(LoadType.OtherModule), (c, p) => new { c, p })).
                Where(a => a.c.ProdNo == a.p.ProdNo).SelectMany(a => a.p.Supplier_Nos, (a, s) => new { a, s })
                              select c.s).Distinct().Where(x => x != null && x != "").ToList();
            // The filter casts each item to SupplierInfo and keeps it if its number is in
            // ProdSupplierNos.
            return x => ProdSupplierNos.Contains(((Quabevo.Data.Entity.SupplierInfo)x).SupplierNo);

        }
        protected override void LoadLastestInfo(string supplierName)
        {
            // Uses the most recently updated receipt from the same supplier name. Below, only the
            // fields that are still empty on the current receipt are filled from it.
            var currentInfo = ReceiverBillInfoService.GetListByCondition<ReceiverBillInfo>("SupplierName",
                        supplierName, false, true)
                .OrderByDescending(tr => tr.UpdatedTime).FirstOrDefault();
            if (currentInfo != null)
            {
                if (CurrentInfo.DeliveryMode.IsNullOrEmpty())
                {
                    CurrentInfo.DeliveryMode = currentInfo.DeliveryMode;
                }
                if (CurrentInfo.DeliveryAddress.IsNullOrEmpty())
                {
                    CurrentInfo.DeliveryAddress = currentInfo.DeliveryAddress;
                }
                if (CurrentInfo.ReceiverProvinceCode.IsNullOrEmpty())
                {
                    // Setting the province here fires the province handler, which resets the city
                    // code, so the city check below then sees the reset value.
                    CurrentInfo.ReceiverProvinceCode = currentInfo.ReceiverProvinceCode;
                }
                if (CurrentInfo.ReceiverCityCode.IsNullOrEmpty())
                {
                    CurrentInfo.ReceiverCityCode = currentInfo.ReceiverCityCode;
                }

                if (CurrentInfo.IsInvoced == null)
                {
                    CurrentInfo.IsInvoced = currentInfo.IsInvoced;
                }
                if (CurrentInfo.InvoiceType.IsNullOrEmpty())
                {
                    CurrentInfo.InvoiceType = currentInfo.InvoiceType;
                }
                if (CurrentInfo.InvoiceNo.IsNullOrEmpty())
                {
                    CurrentInfo.InvoiceNo = currentInfo.InvoiceNo;
                }
                if (CurrentInfo.PaymentMode.IsNullOrEmpty())
                {
                    CurrentInfo.PaymentMode = currentInfo.PaymentMode;
                }
                if (CurrentInfo.PaymentConvention.IsNullOrEmpty())
                {
                    CurrentInfo.PaymentConvention = currentInfo.PaymentConvention;
                }
                if (CurrentInfo.ProjectName.IsNullOrEmpty())
                {
                    CurrentInfo.ProjectName = currentInfo.ProjectName;
                }
                if (CurrentInfo.Remarks.IsNullOrEmpty())
                {
                    CurrentInfo.Remarks = currentInfo.Remarks;
                }
            }
        }

        public override void HandleScrollViewer(object viewer, int addoffset = 30)
        {
            try
            {
                // The scroll viewer is reached at run time through dynamic. If any part is
                // missing, the exception is swallowed and the view just doesn't scroll. By default
                // it scrolls 30 units down.
                dynamic dynamicViewer = viewer;
                var tmp = dynamicViewer.BillViewer.ScrollViewer.VerticalOffset;
                dynamicViewer.BillViewer.ScrollViewer.ScrollToVerticalOffset(tmp + addoffset);
            }
            catch (Exception)
            {
            }
        }
    }
}
