/*
 * Edits a goods-receipt (warehouse entry) bill and keeps stock levels in step with it. A bill
 * starts empty, is copied from a purchase order, receipt bill, existing entry bill or stock
 * record, or is loaded for change. _prodDiffWarehouses carries the per-product stock change
 * between loading, CheckProdWarehouse and UpdateWarehouse. Save runs the zero-quantity check, then
 * the stock check, then the attachment save, then the stock update, then the base save. After that
 * it links suppliers to products, stores the delivery address and, if configured, creates an
 * outgoing bill from this one. Child selection windows feed chosen bills or products back through
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Quabevo.Core.Common.Extensions;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.NH;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Interface.ReceiverInfo.Repositories;
using Quabevo.Module.Interface.ReceiverInfo.ViewModels;
using Quabevo.Module.Interface.WarehouseBill.ViewModels;
using Quabevo.Module.Interface.WarehouseBill.Repositories;
using Caliburn.Micro;
using Quabevo.Special.Theme.Views;

namespace Quabevo.Module.WarehouseBill.ViewModels
{
    /// <summary>
    /// 物品入库 详细信息
    /// </summary>
    partial class EnterWarehouseBillDetailViewModel : BillDetailViewModel<EnterWarehouseBillInfo>, IEnterWarehouseBillDetailViewModel
    {
        #region Props

        /// <summary>
        /// Maps ProdNo to the quantity this bill will add to stock. It is loaded as the negated old
        /// quantities when modifying. It is null for a fresh bill until CheckProdWarehouse fills
        /// it.
        /// </summary>
        private IDictionary<string, decimal> _prodDiffWarehouses; // 库存差
        /// <summary>
        /// 省份列表
        /// </summary>
        public IList<SysAdminParam> ProvinceList { get; private set; }
        // 物品
        protected override ProdInfoOfBill NewProdInfo
        {
            // Each call returns a new empty row of the entry-bill row type, so blank rows added by
            // the base class match this bill.
            get { return ProdInfoOfEnterWarehouse.New(); }
        }

        // 需要生成出库单
        private bool _isOutWarehouse;
        /// <summary>
        /// Read-only to callers; ReadFromConfig loads it from the app settings, and Save uses it to
        /// decide whether to create an outgoing bill.
        /// </summary>
        public bool IsOutWarehouse { get { return _isOutWarehouse; } }

        public override IContainerManagerViewModel ContainerViewModel
        {
            // Resolved from the container on every access rather than cached.
            get { return IocApp.Get<IContainerWarehouseBillManagerViewModel>(); }
        }
        #endregion

        #region Construct

        /// <summary>
        /// These flags start true; ViewModifyLimit and LoadNewInfo turn them off through the
        /// notifying properties below.
        /// </summary>
        private bool _canCopyFrom = true;
        private bool _canSave = true;
        private bool _canEditProd = true;
        
        /// <summary>
        /// The repository is used for the WarehouseInfo stock queries in UpdateWarehouse and
        /// CheckProdWarehouse.
        /// </summary>
        public EnterWarehouseBillDetailViewModel(IWarehouseBillRepository repository)
        {
            _repository = repository;
            _newDiaplayName = "新建采购入库单";
            _modifyDiaplayName = "修改采购入库单";
            _readDiaplayName = "查看采购入库单详情";
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// 获得配置设置
        /// </summary>
        /// <param name="isRead">是否读取配置</param>
        private void ReadFromConfig(bool isRead = true)
        {
            // Only a new bill reads or writes the setting. In other modes the flag keeps its
            // current value, and the settings file is left untouched.
            if (DetailViewModelMode == DetailViewModelMode.New)
            {
                if (isRead)
                {
                    // With isRead true the flag is loaded from the settings file. Otherwise the
                    // file is loaded, the flag is written into it and the file is saved back.
                    var config = AppSetting.LoadData(UnitOfWork.AppSettingPath);
                    _isOutWarehouse = config.EnterWarehouseNeedOutWarehouse;
                }
                else
                {
                    var config = AppSetting.LoadData(UnitOfWork.AppSettingPath);
                    config.EnterWarehouseNeedOutWarehouse = _isOutWarehouse;
                    config.SaveData(UnitOfWork.AppSettingPath);
                }
            }
        }

        /// <summary>
        /// Builds the bill shown for a new entry. With no source it creates an empty bill with one
        /// blank row. With a source it copies according to the source's runtime type and turns off
        /// further copying.
        /// </summary>
        public override void LoadNewInfo()
        {
            if (_anotherInfo == null)
            {
                CurrentInfo = EnterWarehouseBillInfo.New();
                // The blank placeholder row is later removed by OpenProductMultiSelectionChildView
                // when its ProdName is still empty.
                _currentInfo.AddProdInfo(ProdInfoOfEnterWarehouse.New());
            }
            else
            {
                CanCopyFrom = false;
                
                //从入库单复制信息
                if (_anotherInfo is EnterWarehouseBillInfo)
                {
                    CurrentInfo = EnterWarehouseBillInfo.Copy(_anotherInfo as EnterWarehouseBillInfo);
                }
                //从采购单复制信息
                else if (_anotherInfo is PurchaseOrderBillInfo)
                {
                    var orderInfo = _anotherInfo as PurchaseOrderBillInfo;

                    // Called on the purchase-order detail view model before the copy is made.
                    IocApp.Get<IPurchaseOrderBillDetailViewModel>().SetSex(orderInfo);
                    
                    CurrentInfo = EnterWarehouseBillInfo.Copy(orderInfo);
                    // Cleared for purchase-order, receipt-bill and stock sources, but not when
                    // copying from another entry bill.
                    _isNotRelated = false;
                }
                //从收货单复制信息
                else if (_anotherInfo is ReceiverBillInfo)
                {
                    CurrentInfo = EnterWarehouseBillInfo.Copy(_anotherInfo as ReceiverBillInfo);
                    _isNotRelated = false;
                }
                //从储位复制信息
                else if (_anotherInfo is WarehouseInfo)
                {
                    CurrentInfo = EnterWarehouseBillInfo.New();
                    // A stock record gives no header data, so a fresh bill gets one row built from
                    // that record.
                    _currentInfo.AddProdInfo(ProdInfoOfEnterWarehouse.Copy(_anotherInfo as WarehouseInfo));
                    _isNotRelated = false;
                }
            }
            // copy myself company address to EnterAddress
            var info = IocApp.Get<IOurInfoRepository>().Query<OurInfo>().SingleOrDefault();
            // The company's own address fills the entry address only when the copied bill has no
            // province yet. SingleOrDefault throws if more than one OurInfo row exists.
            if (info != null && string.IsNullOrEmpty(CurrentInfo.EnterProvinceCode))
            {
                CurrentInfo.EnterProvinceCode = info.OurProvinceCode;
                CurrentInfo.EnterProvinceText = info.OurProvinceText;
                CurrentInfo.EnterCityCode = info.OurCityCode;
                CurrentInfo.EnterCityText = info.OurCityText;
                CurrentInfo.EnterAddress = info.OurAddress;
            }
            // The bill number is "RK-", the current day as yyyyMMdd, a dash, then the serial
            // returned by GenerateSerialNo with argument 4.
            base._currentInfo.BillNo = String.Format("RK-{0}-{1}", DateTime.Now.ToString("yyyyMMdd"), this.GenerateSerialNo(4, DateTime.Now));
            
            // Runs after the bill number is set and before the settings and main delivery address
            // are applied.
            base.LoadNewInfo();

            // 读取配置文件里面的出库单设置
            ReadFromConfig(true);

            // 通过配送地址获取入库地址
            var deliveryAddress = IocApp.Get<IDeliveryAddressRepository>().Query<DeliveryAddress>(tr => tr.IsMain).SingleOrDefault();
            // This runs after base.LoadNewInfo and overrides the address, province and city with
            // the main delivery address whenever one exists.
            if (deliveryAddress != null)
            {
                CurrentInfo.EnterAddress = deliveryAddress.ReceiverAddress;
                CurrentInfo.EnterProvinceCode = deliveryAddress.ReceiverProvinceCode;
                CurrentInfo.EnterProvinceText = deliveryAddress.ReceiverProvinceText;
                CurrentInfo.EnterCityCode = deliveryAddress.ReceiverCityCode;
                CurrentInfo.EnterCityText = deliveryAddress.ReceiverCityText;
            }
        }

        /// <summary>
        /// After the base load, records the old quantities as negatives. For example, rows A=3 and
        /// A=2 give A→-5. CheckProdWarehouse then adds the edited quantities, so the stored value
        /// becomes new minus old.
        /// </summary>
        public override void LoadModifyInfo()
        {
            base.LoadModifyInfo();

            var dictMore = CurrentInfo.ProdInfos.GroupBy(c => c.ProdNo).Select(
                g => new { ProdNo = g.Key, Quantity = -g.Sum(a => a.Quantity ?? 0) });
            // GroupBy makes each ProdNo unique, so ToDictionary gets no duplicate keys. Null
            // quantities count as 0.
            _prodDiffWarehouses = dictMore.ToDictionary(x => x.ProdNo, y => (decimal)y.Quantity);

            // 控制修改权限
            ViewModifyLimit();
            // 读取配置文件里面的出库单设置
            ReadFromConfig(true);
        }

        /// <summary>
        /// Marks the bill as changed when an existing row raises a change notification or when the
        /// row collection changes.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // 订阅信息修改的通知
            if (CurrentInfo.UIProdInfos != null)
            {
                CurrentInfo.UIProdInfos.Foreach(item => item.SubscribeNotify((sender, e) =>
                {
                    // The check avoids setting HasChanged again once it is already true.
                    if (!HasChanged) HasChanged = true;
                }));
                CurrentInfo.UIProdInfos.SubscribeCollectionNotify((sender, e) =>
                {
                    if (!HasChanged) HasChanged = true;
                });
            }
        }

        /// <summary>
        /// Copying is always disabled here. Product rows become read-only when the bill came from a
        /// superior bill or is opened only for reading.
        /// </summary>
        private void ViewModifyLimit()
        {
            CanCopyFrom = false;

            if (CurrentInfo.SuperiorInfo != null || DetailViewModelMode == DetailViewModelMode.Read)
            {
                CanEditProd = false;
            }
        }

        /// <summary>
        /// Creates and saves a new entry bill from another bill without the dialogs of Save. No
        /// stock check, attachment save, supplier linking or outgoing bill is done.
        /// </summary>
        public override void SaveFromAnotherBill(object info)
        {
            _anotherInfo = info;
            LoadNewInfo();
            CurrentInfo.IsQuickNew = true;

            if (this._anotherInfo is PurchaseOrderBillInfo)
            {
                // For a purchase order the entry date is set to the order's delivery deadline.
                CurrentInfo.EnterDate = ((PurchaseOrderBillInfo)_anotherInfo).DeliveryDeadlineDate;
            }

            // Unlike LoadModifyInfo, the sums are positive, because the bill is new and nothing is
            // in stock for it yet. For example, A=3, A=2 and B=null give A→5 and B→0.
            var dictMore = CurrentInfo.ProdInfos.GroupBy(c => c.ProdNo).Select(
                g => new {ProdNo = g.Key, diffQuantity = g.Sum(a => a.Quantity ?? 0)});
            _prodDiffWarehouses = dictMore.ToDictionary(x => x.ProdNo, y => (decimal) y.diffQuantity);
            // 修改仓库
            UpdateWarehouse();
            base.Save();
        }

        /// <summary>
        /// All returns true on an empty list, so a bill with no rows also counts as all zero.
        /// </summary>
        public bool IsAllQuantityZero()
        {
            return _currentInfo.UIProdInfos.All(x => x.Quantity.IsNullOrZero());
        }

        // 保存订单
        public override void Save()
        {
            // Nothing is saved and no stock changes when every row quantity is null or zero.
            if (IsAllQuantityZero())
            {
                MessageDialogView.ShowWarning(base.SelfView, "入库数量不能全部为0！", MessageDialogButton.Ok);
                return;
            }

            // 检查库存
            var loadedProdDiffWarehouses = _prodDiffWarehouses;
            // CheckProdWarehouse replaces _prodDiffWarehouses with the merged differences, or
            // leaves it unchanged when the user cancels.
            if (!CheckProdWarehouse())
            {
                return;
            }

            // 保存附件，获取尚未上传的附件
            if (!SaveAttachment(UrlHelper.DocumentPath))
            {
                // Restores the pre-check map so that a retried Save does not add the edited
                // quantities a second time.
                _prodDiffWarehouses = loadedProdDiffWarehouses;
                return;
            }

            // 修改仓库
            UpdateWarehouse();
            base.Save();

            // 保存配置
            ReadFromConfig(false);

            // Stores the project name as a common parameter; LoadNewestCommonParam reads it back.
            SaveCommonParam(_currentInfo.ProjectName, CommonParamType.ProjectName);

            // 修改物品跟供应商关系
            var repository = IocApp.Get<IProductRepository>();
            // For each row, the product is loaded by ProdNo. If the product does not list the
            // bill's supplier, the supplier is added and the product is saved. Rows with unknown
            // products are skipped.
            foreach (var info in CurrentInfo.UIProdInfos)
            {
                var prod = repository.Query<ProdInfo>(x => x.ProdNo == info.ProdNo).SingleOrDefault();
                if (prod == null)
                    continue;
                if (!prod.SupplierNos.Any(x => x == CurrentInfo.SupplierInfo.SupplierNo))
                {
                    prod.SupplierNos.Add(CurrentInfo.SupplierInfo.SupplierNo);
                    repository.Save(prod, true);
                }
            }

            // save delivery address
            SaveDeliveryAddresss();

            // The success text is chosen by mode. When an outgoing bill is also created, it is
            // replaced by a literal sentence. Both pass through LanguageReader.GetValue before
            // navigation.
            var message = LanguageReader.GetValue(DetailViewModelMode == DetailViewModelMode.New ? "Message_NewSuccessfully" : "Message_ModifySuccessfully");
            // 考虑出库情况
            if (_isOutWarehouse)
            {
                // The outgoing bill is built from this saved bill through its SaveFromAnotherBill.
                var outWarehouseInfo = IocApp.Get<IOutWarehouseBillDetailViewModel>();
                if (outWarehouseInfo != null)
                    outWarehouseInfo.SaveFromAnotherBill(CurrentInfo);

                message = DetailViewModelMode == DetailViewModelMode.New ? "已成功新建入库单，同时成功新建一条出库单。" : "已成功修改入库单，同时成功新建一条出库单。";
            }
            
            NavigateReadView<IReadEnterWarehouseBillDetailViewModel>(LanguageReader.GetValue(message));
        }

        /// <summary>
        /// Applies each non-zero difference to stock. An existing WarehouseInfo for the ProdNo gets
        /// its NowQuantity increased, with null taken as 0. A missing one is created with
        /// NowQuantity equal to the difference and IsDemo taken from the first matching row. All
        /// changed records go to ModifyInfos in one call.
        /// </summary>
        private void UpdateWarehouse()
        {
            var warehows = new List<WarehouseInfo>();
            var nowwrehows = _repository.Query<WarehouseInfo>().List();
            foreach (var item in _prodDiffWarehouses)
            {
                // Zero differences are skipped, so unchanged products produce no stock write.
                if (item.Value != 0)
                {
                    var newInfo = nowwrehows.FirstOrDefault(c => c.ProdNo == item.Key);
                    if (newInfo == null)
                    {
                        newInfo = WarehouseInfo.New();
                        newInfo.ProdNo = item.Key;
                        newInfo.NowQuantity = item.Value;
                        if (CurrentInfo != null && CurrentInfo.UIProdInfos != null)
                        {
                            var prod = CurrentInfo.UIProdInfos.FirstOrDefault(prod1 => prod1.ProdNo == item.Key);
                            if (prod != null)
                            {
                                newInfo.IsDemo = prod.IsDemo;
                            }
                        }
                    }
                    else
                    {
                        newInfo.NowQuantity = (newInfo.NowQuantity.HasValue ? newInfo.NowQuantity.Value : 0) + item.Value;
                    }
                    warehows.Add(newInfo);
                }
            }

            // Records are collected first and passed together, so stock is modified once per save.
            IocApp.Get<IWarehouseInfoListManagerViewModel>().ModifyInfos(warehows);
        }

        /// <summary>
        /// 复制订单
        /// </summary>
        public override void CopyFromSuperiorBill()
        {
            // Opens a purchase-order picker sorted by BillNo descending. Picking one reloads this
            // bill as a copy of the order, applies the edit limits and hides the child window.
            var managerViewModel = IocApp.Get<IPurchaseOrderBillSelectionListManagerViewModel>();

            managerViewModel.InitInfoCollectionView(
                () => IocApp.Get<IPurchaseOrderBillRepository>().Query<PurchaseOrderBillInfo>(null, true).List(),
                "BillNo", ListSortDirection.Descending,
                x =>
                {
                    // Picks that are null or not a purchase order are ignored, and the window
                    // stays open.
                    if (x == null) return;
                    var info = x as PurchaseOrderBillInfo;

                    if (info == null) return;
                    _anotherInfo = info;
                    LoadNewInfo();

                    ViewModifyLimit();
                    _childView.WindowState = ChildViewState.Hide;
                });

            // The picker is activated before the child window is shown.
            ActivateItem(managerViewModel);

            _childView.WindowState = ChildViewState.Show;
        }

        /// <summary>
        /// Same flow as CopyFromSuperiorBill, but it lists receipt bills and copies from the one
        /// picked.
        /// </summary>
        public void CopyFromReceiverBill()
        {
            var managerViewModel = IocApp.Get<IReceiverBillSelectionListManagerViewModel>();

            managerViewModel.InitInfoCollectionView(
                () => IocApp.Get<IReceiverBillRepository>().Query<ReceiverBillInfo>(null, true).List(),
                "BillNo", ListSortDirection.Descending,
                x =>
                {
                    if (x == null) return;
                    var info = x as ReceiverBillInfo;

                    if (info == null) return;
                    _anotherInfo = info;
                    LoadNewInfo();

                    ViewModifyLimit();
                    _childView.WindowState = ChildViewState.Hide;
                });

            ActivateItem(managerViewModel);

            _childView.WindowState = ChildViewState.Show;
        }

        // 是否允许复制功能
        public bool CanCopyFrom
        {
            // Setting either flag raises a property change so that bound controls refresh their
            // enabled state.
            get { return _canCopyFrom; }
            private set
            {
                _canCopyFrom = value;
                NotifyOfPropertyChange(() => CanCopyFrom);
            }
        }

        // 是否允许编辑物品详情
        public bool CanEditProd
        {
            get { return _canEditProd; }
            private set
            {
                _canEditProd = value;
                NotifyOfPropertyChange(() => CanEditProd);
            }
        }

        /// <summary>
        /// Starts from a copy of the stored differences, or from an empty map when none are stored.
        /// It adds each row's quantity to that copy. It asks for confirmation when any product
        /// whose stock is now non-negative would fall below zero. Returns false on Cancel;
        /// otherwise stores the merged map and returns true.
        /// </summary>
        public bool CheckProdWarehouse()
        {
            // Works on a copy so that a cancelled check leaves _prodDiffWarehouses unchanged.
            var prodDiffWarehouses = (_prodDiffWarehouses ?? new Dictionary<string, decimal>()).ToDictionary(x => x.Key, y => y.Value);
            foreach (var item in CurrentInfo.UIProdInfos)
            {
                if (prodDiffWarehouses.ContainsKey(item.ProdNo))
                    prodDiffWarehouses[item.ProdNo] += (decimal) (item.Quantity.HasValue ? item.Quantity.Value : 0);
                else
                    prodDiffWarehouses.Add(item.ProdNo, (decimal) (item.Quantity.HasValue ? item.Quantity.Value : 0));
            }
           
            // All stock records are loaded, and only those for products on the bill are kept.
            var wraheouse = _repository.Query<WarehouseInfo>().List()
                .Where(c => prodDiffWarehouses.Keys.Contains(c.ProdNo));
            // For example, stock 5 with a difference of -6 gives 5-6=-1 and triggers the warning.
            // Stock already at -2 does not trigger it, whatever the difference.
            var more = (from c in wraheouse
                from item in prodDiffWarehouses
                select new {c, item}).Where(a => (a.c.ProdNo == a.item.Key &&
                   ((a.c.NowQuantity ?? 0) + a.item.Value) < 0 &&
                   (a.c.NowQuantity ?? 0) >= 0)).Select(a => new { a.item.Key });
            if (more.Count() != 0)
            {
                const string _message = "修改后物品会出现负库存现象，确定修改？";
                if (MessageDialogResult.Cancel == MessageDialogView.ShowWarning(base.SelfView, _message, MessageDialogButton.OkCancel))
                    return false;
            }

            // Only reached when no product goes negative or the user confirms.
            _prodDiffWarehouses = prodDiffWarehouses;

            return true;
        }
        //总金额计算
        protected override void SumAggregateAmount()
        {
            // The total is the sum of each visible row's Amount.
            _currentInfo.AggregateAmount = CurrentInfo.UIProdInfos.Sum(x => x.Amount);
        }
        #region 物品选择窗口

        /// <summary>
        /// Lets the user replace one row's product. When the bill has a supplier, the list shows
        /// only products whose SupplierNos contain it; without one, no filter is passed. Nothing
        /// opens while product editing is disabled.
        /// </summary>
        public void OpenProductSelectionChildView(ProdInfoOfEnterWarehouse currentProdInfo)
        {
            if (!CanEditProd)
                return;

            var viewModel = IocApp.Get<IProductSelectionListManagerViewModel>();

            viewModel.InitInfoCollectionView(CreateProdListLoader,
                _currentInfo.SupplierInfo.SupplierNo == null
                    ? null
                    : (Func<object, bool>) (p =>
                        p.SaftyGetProperty<bool, ProdInfo>(info =>
                            (_currentInfo.SupplierInfo.SupplierNo == null)
                            || (info.SupplierNos.Any(x => x == _currentInfo.SupplierInfo.SupplierNo)))),
                x =>
                {
                    // The child window is closed before the null check, so cancelling also closes
                    // it.
                    CloseChildView();
                    if (x == null) return;
                    var prod = (ProdInfo) x;
                    _currentInfo.ReplaceProdInfo(currentProdInfo, prod);

                    // Fills a unit price only for rows that do not have one yet.
                    AddReferencePrice();
                },
                () =>
                {
                    ActivateItem(viewModel);
                    _childView.WindowState = ChildViewState.Show;
                });
        }

        /// <summary>
        /// Appends several chosen products, with the same supplier filter as single selection.
        /// </summary>
        public void OpenProductMultiSelectionChildView()
        {
            var viewModel = IocApp.Get<IProductMultiSelectionListManagerViewModel>();

            viewModel.InitInfoCollectionView(CreateMultiProdListLoader,
                _currentInfo.SupplierInfo.SupplierNo == null
                    ? null
                    : (Func<object, bool>) (p =>
                        p.SaftyGetProperty<bool, ProdInfo>(info =>
                            (_currentInfo.SupplierInfo.SupplierNo == null)
                            || (info.SupplierNos.Any(x => x == _currentInfo.SupplierInfo.SupplierNo)))),
                x =>
                {
                    CloseChildView();

                    if (x == null) return;
                    var prods = x as IList<ProdInfo>;

                    if (prods == null || !prods.Any()) return;
                    // A single row with an empty ProdName is the blank placeholder, so it is
                    // cleared before the chosen products are appended.
                    if (_currentInfo.UIProdInfos != null &&
                        _currentInfo.UIProdInfos.Count == 1 &&
                        _currentInfo.UIProdInfos[0].ProdName.IsNullOrEmpty())
                    {
                        _currentInfo.UIProdInfos.Clear();
                    }
                    _currentInfo.AddProdInfos(prods);

                    AddReferencePrice();
                },
                () =>
                {
                    ActivateItem(viewModel);
                    _childView.WindowState = ChildViewState.Show;
                });
        }


        /// <summary>
        /// With a null argument, every row flagged IsSelected is removed. Otherwise only the given
        /// row is removed. The total is recalculated afterwards.
        /// </summary>
        public void RemoveProdInfos(ProdInfoOfEnterWarehouse currentProdInfo)
        {
            if (currentProdInfo == null)
            {
                // The selection is materialised into a list before removing, so the row collection
                // is not changed while it is being enumerated.
                var list = _currentInfo.UIProdInfos.ToList().Where(p => p.IsSelected);
                list.ToList().ForEach(c => _currentInfo.RemoveProdInfo(c));
            }
            else
            {
                _currentInfo.RemoveProdInfo(currentProdInfo);
            }

            // The bill always keeps at least one row, which FuncSupFilter relies on when it reads
            // the first row.
            if (_currentInfo.UIProdInfos.Count == 0)
            {
                _currentInfo.UIProdInfos.Add(ProdInfoOfEnterWarehouse.New());
            }

            SumAggregateAmount();
        }

        // 入库单子物品自动获取参考价格
        private void AddReferencePrice()
        {
            // Each row without a UnitPrice gets its product's ReferencePrice, looked up by ProdNo
            // with one query per row. Prices already entered are kept.
            var repository = IocApp.Get<IProductRepository>();
            foreach (var info in _currentInfo.UIProdInfos)
            {
                if (info.UnitPrice != null) continue;
                var refProd = repository.Query<ProdInfo>(prod => prod.ProdNo == info.ProdNo).SingleOrDefault();
                if (refProd != null)
                    info.UnitPrice = refProd.ReferencePrice;
            }
        }
        #endregion
        #region IDetailViewModel Members

        /// <summary>
        /// Returns no supplier filter when the first row has no product. Otherwise it fills
        /// ProdSupplierNos with the distinct, non-empty supplier numbers of all products on the
        /// bill, then returns a filter that applies CheckRelation to each SupplierInfo.
        /// </summary>
        public override Func<object, bool> FuncSupFilter()
        {
            // 通过物品匹配供应商系列
            if (_currentInfo.UIProdInfos[0].ProdNo.IsNullOrEmpty())
            {
                return null;
            }
            else
            {
                var repository = IocApp.Get<IProductRepository>();

                // For each row, the full product list is queried and matched by ProdNo, and the
                // supplier numbers of the matches are flattened together.
                ProdSupplierNos =
                    CurrentInfo.UIProdInfos.SelectMany(c => repository.Query<ProdInfo>()
                        .List(),
                        (c, p) => new {c, p})
                        .SelectMany(a => a.p.SupplierNos, (a, s) => new {a, s})
                        .Where(b => b.a.c.ProdNo == b.a.p.ProdNo)
                        .Select(b => b.s)
                        .Where(s => !string.IsNullOrEmpty(s))
                        .Distinct().ToList();

                return (p => p.SaftyGetProperty<bool, SupplierInfo>(CheckRelation));
            }
        }


        #endregion

        /// <summary>
        /// Only the ProjectName parameter is applied; a null param or any other type is ignored.
        /// </summary>
        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
            if (param == null) return;
            switch (paramType)
            {
                case CommonParamType.ProjectName:
                    _currentInfo.ProjectName = param.ParamName;
                    break;
            }
        }

        /// <summary>
        /// Copies the chosen delivery address into the entry address fields, with the same mapping
        /// LoadNewInfo uses for the main delivery address.
        /// </summary>
        protected override void LoadAddressInfo(DeliveryAddress selectedAddress)
        {
            CurrentInfo.EnterProvinceCode = selectedAddress.ReceiverProvinceCode;
            CurrentInfo.EnterProvinceText = selectedAddress.ReceiverProvinceText;
            CurrentInfo.EnterCityCode = selectedAddress.ReceiverCityCode;
            CurrentInfo.EnterCityText = selectedAddress.ReceiverCityText;
            CurrentInfo.EnterAddress = selectedAddress.ReceiverAddress;
        }

        #endregion
    }
}
