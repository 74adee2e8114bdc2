/*
 * Backs the detail screen for creating, editing and viewing a purchase order bill, with
 * `_currentInfo` as the bill shared by all members. Save runs in a fixed order: it checks dates
 * and stored status, drops a link to a deleted quote bill, and saves custom props and attachments.
 * It then persists the bill, records common params, links the supplier to each product and saves
 * the delivery address. Last come ExtraSave, which may create receiver and warehouse-entry bills
 * and sets `_successMsg`, and NavigateReadView, which closes this screen and shows that message on
 * a read view. Product and supplier pickers open as child views whose callbacks edit the lines,
 * and handlers subscribed on load set HasChanged on any edit.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.NH;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Infrastructure.CustomProperty;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Interface.Infrastructure.ViewModels;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Interface.PurchaseOrder.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.PurchaseRequisition.Repositories;
using Quabevo.Module.Interface.PurchaseRequisition.ViewModels;
using Quabevo.Module.Interface.QuoteBill.Repositories;
using Quabevo.Module.Interface.QuoteBill.ViewModels;
using Quabevo.Module.Interface.ReceiverInfo.ViewModels;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Module.Interface.WarehouseBill.ViewModels;
using Quabevo.Module.PurchaseOrder.Properties;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Caliburn.Micro;
using NHibernate.Criterion;
using NHibernate.Transform;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace Quabevo.Module.PurchaseOrder.ViewModels
{
    internal partial class PurchaseOrderBillDetailViewModel : Bill.Base.BillDetailViewModel<Quabevo.Domain.Modules.Bills.PurchaseOrderBillInfo>, IPurchaseOrderBillDetailViewModel
    {
        /// <summary>
        /// Backing flags for the Can* properties, each starting true; of these only CanCopy exposes
        /// a setter here.
        /// </summary>
        private bool _canCopyFrom = true;
        private bool _canSave = true;
        private bool _canConfirm = true;
        private bool _canEditProd = true;
        private bool _canCopy = true;

        /// <summary>
        /// These two flags choose in ExtraSave which follow-up bills are created, and are written
        /// back to the app settings after each save.
        /// </summary>
        private bool _isEnterWarehouseChecked;
        private bool _isReceiverBillChecked;
        /// <summary>
        /// Editable prefix of the bill number; Save copies it into BillNoCustomPart only when it is
        /// non-null, so a null prefix leaves the stored part unchanged.
        /// </summary>
        private string _customBillNoPrefix;
        private string _billSerialNo;
        private string _successMsg;
        /// <summary>
        /// Loaded fresh in ExtraSave; the NoMoreWarning callback writes into this same instance, so
        /// the later SaveData call persists the dialog choice.
        /// </summary>
        private AppSetting _appSetting;

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the guide is hidden when the bill already has
        /// a superior bill or copying is disabled; otherwise the settings file is read on every get
        /// and the guide shows until it is marked known.
        /// </summary>
        public bool IsShowCopyRequisitionInOrderGuideKnown
        {
            get
            {
                if (_currentInfo != null && _currentInfo.SuperiorInfo != null || !CanCopyFrom)
                {
                    return false;
                }
                AppSetting appSetting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
                return !appSetting.CopyRequisitionInOrderGuideKnown;
            }
        }

        public bool CanCopy
        {
            get
            {
                return _canCopy;
            }
            set
            {
                _canCopy = value;
                // The notification is raised under the name CanEnableCopy; no notification under
                // the name CanCopy is raised by this setter.
                NotifyOfPropertyChange("CanEnableCopy");
            }
        }

        public bool IsEnterWarehouseChecked
        {
            get { return _isEnterWarehouseChecked; }
        }

        public bool IsReceiverBillChecked
        {
            get { return _isReceiverBillChecked; }
        }

        public string CustomBillNoPrefix
        {
            get
            {
                return _customBillNoPrefix;
            }
            set
            {
                _customBillNoPrefix = value;
                NotifyOfPropertyChange("CustomBillNoPrefix");
            }
        }

        public string BillSerialNo
        {
            get
            {
                return _billSerialNo;
            }
            set
            {
                _billSerialNo = value;
                NotifyOfPropertyChange("BillSerialNo");
            }
        }


        public IList<SysAdminParam> ProvinceList { get; private set; }

        public override PurchaseOrderBillInfo CurrentInfo
        {
            get
            {
                return base.CurrentInfo;
            }
            set
            {
                base.CurrentInfo = value;
                // Nothing to subscribe to when the bill is cleared; each non-null bill assigned
                // gets its own handler.
                if (_currentInfo == null)
                {
                    return;
                }
                // Changing the province resets the city code to "-1", so a city chosen under the
                // previous province does not stay selected.
                _currentInfo.SubscribeNotify(new PropertyChangedEventHandler((s, e) =>
                {
                    if (e.PropertyName == "DeliveryProvinceCode")
                    {
                        _currentInfo.DeliveryCityCode = "-1";
                    }
                }));
            }
        }

        /// <summary>
        /// Stores the repository and sets the screen titles used for the new, modify and read
        /// modes.
        /// </summary>
        public PurchaseOrderBillDetailViewModel(IPurchaseOrderBillRepository repository)
        {
            _repository = repository;
            _newDiaplayName = "新建订购单";
            _modifyDiaplayName = "修改订购单";
            _readDiaplayName = "查看订购单详情";
        }

        public void InitInNewbieGuideView(bool canCopy)
        {
            CanCopy = canCopy;
        }

        /// <summary>
        /// Subscriptions are made only after the base load so that edits to lines, adding or
        /// removing lines, and edits to custom props all mark the bill changed. Property handlers
        /// are attached only to the lines present at this moment.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            if (CurrentInfo.UIProdInfos != null)
            {
                CurrentInfo.UIProdInfos.Foreach(new Action<ProdInfoOfPurchaseOrder>(item => item.SubscribeNotify(UIProdInfosPropertyChanged)));
                CurrentInfo.UIProdInfos.SubscribeCollectionNotify(UIProdInfos_CollectionChanged);
            }
            if (OrderBillCustomPropInfos != null)
            {
                OrderBillCustomPropInfos.Foreach(new Action<OrderBillCustomPropInfo>(item => item.SubscribeNotify(ItemPropertyChanged)));
            }
        }

        /// <summary>
        /// Splits BillNo on '-' and rebuilds the fixed serial part from the second and third
        /// segments, e.g. "AB-123-45" gives "-123-45". A bill number with fewer than three segments
        /// throws IndexOutOfRangeException, and any segments past the third are dropped.
        /// </summary>
        private void InitialCustomBillNo()
        {
            string[] result = CurrentInfo.BillNo.Split(new char[] { '-' });

            this.CustomBillNoPrefix = CurrentInfo.BillNoCustomPart;
            this.BillSerialNo = string.Format("-{0}-{1}", result[1], result[2]);
        }

        #region override

        /// <summary>
        /// Runs after the base copy so the delivery province, city and address from this order
        /// overwrite the stored own-company address fields.
        /// </summary>
        public override void SetOurInfoBeforeSave(OurInfo ourInfo)
        {
            base.SetOurInfoBeforeSave(ourInfo);
            ourInfo.OurProvinceCode = CurrentInfo.DeliveryProvinceCode;
            ourInfo.OurProvinceText = CurrentInfo.DeliveryProvinceText;
            ourInfo.OurCityCode = CurrentInfo.DeliveryCityCode;
            ourInfo.OurCityText = CurrentInfo.DeliveryCityText;
            ourInfo.OurAddress = CurrentInfo.DeliveryAddress;
        }

        public override void Save()
        {
            // A null prefix means the user never set one, so the bill keeps its existing custom
            // part.
            if (_customBillNoPrefix != null)
            {
                CurrentInfo.BillNoCustomPart = _customBillNoPrefix;
            }
            
            // For nullable dates the lifted comparison is false when either side is null, so a
            // missing deadline passes this check.
            if(CurrentInfo.DeliveryDeadlineDate < CurrentInfo.PurchaseOrderDate)
            {
                MessageDialogView.ShowWarning(SelfView, "交货期限应晚于订购日期！");
                return;
            }

            // For modify mode, the status is taken from the object returned by GetMirror rather
            // than from the edited one, and saving stops unless that status is still
            // HaveNotFinish.
            if (this.DetailViewModelMode != DetailViewModelMode.New)
            {
                PurchaseOrderBillInfo mirror = _repository.GetMirror<PurchaseOrderBillInfo>(this._currentInfo);
                if (mirror.Status != PurchaseOrderBillInfo.OrderStatus.HaveNotFinish)
                {
                    MessageDialogView.ShowWarning(SelfView, "该订单已经生效或撤销，不能进行修改！");
                    return;
                }
            }

            // A quote bill that has been marked deleted is unlinked before saving, so the order is
            // not stored pointing at it.
            if (CurrentInfo.QuoteBillInfo != null)
            {
                //判断来源单据是否已经被删除
                IQuoteBillRepository quoteBillRepository = IocApp.Get<IQuoteBillRepository>();
                QuoteBillInfo quoteBill = quoteBillRepository.GetMirror<QuoteBillInfo>(CurrentInfo.SuperiorInfo);
                if (quoteBill.IsDeleted)
                {
                    _currentInfo.QuoteBillInfo = null;
                }
            }

            // Custom prop definitions are saved one by one before the bill itself.
            if (OrderBillCustomPropInfos != null)
            {
                OrderBillCustomPropInfos.Foreach(item =>
                {
                  _repository.Save(item, true);
                });
            }

            // If attachments fail to save, everything below, including the bill save, is skipped;
            // custom props saved above stay saved.
            if (!SaveAttachment(UrlHelper.DocumentPath))
            {
                return;
            }
            // The steps below run after the bill has been persisted.
            base.Save();
            #region 保存部分公共参数

            // Each line's unit and the header fields are recorded as common params; apart from
            // Unit, these are the same types LoadNewestCommonParam maps back into a new bill.
            foreach (ProdInfoOfPurchaseOrder prodInfo in _currentInfo.UIProdInfos)
            {
                SaveCommonParam(prodInfo.Unit, CommonParamType.Unit);
            }

            SaveCommonParam(_currentInfo.DeliveryMode, CommonParamType.DeliveryMode);
            SaveCommonParam(_currentInfo.PaymentMode, CommonParamType.PaymentMode);
            SaveCommonParam(_currentInfo.PaymentConvention, CommonParamType.PaymentConvention);
            SaveCommonParam(_currentInfo.InvoiceType, CommonParamType.InvoiceType);
            SaveCommonParam(_currentInfo.ProjectName, CommonParamType.ProjectName);
            #endregion
            #region 保存产品ShareModel
            // For each line whose ProdNo matches a product, the order's supplier is added to that
            // product's SupplierNos if missing. That widens the supplier filter used by the
            // product pickers. SingleOrDefault throws if two products share a ProdNo.
            IProductRepository productRepository = IocApp.Get<IProductRepository>();
            foreach (var info in this.CurrentInfo.UIProdInfos)
            {
                var prod = productRepository.Query<ProdInfo>(x => x.ProdNo == info.ProdNo).SingleOrDefault();
                if (prod == null)
                    continue;
                if (!prod.SupplierNos.Contains(this.CurrentInfo.SupplierInfo.SupplierNo))
                {
                    prod.SupplierNos.Add(this.CurrentInfo.SupplierInfo.SupplierNo);
                    productRepository.Save(prod, true);
                }
            }
            //delivery address
            this.SaveDeliveryAddresss();
            #endregion
            // Clears the ignore-remind flag on the saved bill where it no longer applies.
            SetIgnoreOff(_currentInfo);

            // ExtraSave must run first because it sets `_successMsg`, which NavigateReadView
            // shows.
            ExtraSave();
            NavigateReadView();
        }

        /// <summary>
        /// Copies OurIsMr from the first stored own-company record, but only when that record has a
        /// non-empty name; otherwise the bill is left unchanged.
        /// </summary>
        public void SetSex(PurchaseOrderBillInfo currentInfo)
        {
            var ourRepository = IocApp.Get<IOurInfoRepository>();
            var ourInfo = ourRepository.Query<OurInfo>().List().FirstOrDefault();
            if (ourInfo != null && ourInfo.OurName.IsNotNullOrEmpty())
            {
                currentInfo.OurIsMr = ourInfo.OurIsMr;
            }
        }

        /// <summary>
        /// With both boxes checked and the no-more-warning setting on, both follow-up bills are
        /// created silently. Otherwise a Yes/No dialog decides: Yes creates both, and No creates
        /// only the warehouse-entry bill and clears the receiver flag. With one box checked, only
        /// that bill is created, and with neither, `_successMsg` is left as is.
        /// </summary>
        private void ExtraSave()
        {
            IReceiverBillDetailViewModel receiverBillDetailViewModel = IocApp.Get<IReceiverBillDetailViewModel>();
            IEnterWarehouseBillDetailViewModel enterWarehouseBillDetailViewModel = IocApp.Get<IEnterWarehouseBillDetailViewModel>();
            // Reloaded on every save so the dialog callback and the final SaveData work on current
            // settings.
            _appSetting = AppSetting.LoadData(UnitOfWork.AppSettingPath);

            if (_isReceiverBillChecked && _isEnterWarehouseChecked)
            {
                if (_appSetting.OrderSaveNoMoreWarning)
                {
                    receiverBillDetailViewModel.SaveFromAnotherBill(this._currentInfo);
                    enterWarehouseBillDetailViewModel.SaveFromAnotherBill(this._currentInfo);
                    _successMsg = "已成功新建订购单，同时成功新建一条收货单和入库单";
                }
                else
                {
                    // Ticking the dialog's no-more-reminder box calls NoMoreWarning, which sets
                    // the flag on the `_appSetting` loaded above.
                    var selectedResult = MessageDialogView.ShowMemoryDialog(SelfView, "您选择了一键生成收货单，默认收货时间为订单上的交货期限，是否确认要一键生成收货单？", "不再提醒", NoMoreWarning, MessageDialogButton.YesNo, MessageDialogImage.Question);
                    if (selectedResult == MessageDialogResult.Yes)
                    {
                        receiverBillDetailViewModel.SaveFromAnotherBill(this._currentInfo);
                        enterWarehouseBillDetailViewModel.SaveFromAnotherBill(this._currentInfo);
                        _successMsg = "已成功新建订购单，同时成功新建一条收货单和入库单";
                    }
                    else
                    {
                        enterWarehouseBillDetailViewModel.SaveFromAnotherBill(this._currentInfo);
                        _successMsg = "已成功新建订购单，同时成功新建一条入库单";
                        // Clearing the flag here also stops the quantity copy below and stores
                        // OrderAndReceive as false.
                        _isReceiverBillChecked = false;
                    }
                }
            }
            else if (_isReceiverBillChecked)
            {
                receiverBillDetailViewModel.SaveFromAnotherBill(this._currentInfo);
                _successMsg = "已成功新建订购单，同时成功新建一条收货单";
            }
            else if (_isEnterWarehouseChecked)
            {
                enterWarehouseBillDetailViewModel.SaveFromAnotherBill(this._currentInfo);
                _successMsg = "已成功新建订购单，同时成功新建一条入库单";
            }

            // When a receiver bill was created, every line is marked fully received
            // (ReceiverQuantity equals Quantity) and the bill is saved a second time.
            if (_isReceiverBillChecked)
            {
                foreach (var prodinfo in this._currentInfo.ProdInfos)
                {
                    prodinfo.ReceiverQuantity = prodinfo.Quantity;
                }
                base.Save();
            }
            // The checkbox states are stored on every save, whichever branch ran.
            _appSetting.OrderAndReceive = IsReceiverBillChecked;
            _appSetting.OrderAndEnterWarehouse = IsEnterWarehouseChecked;
            _appSetting.SaveData(UnitOfWork.AppSettingPath);
        }

        private void NoMoreWarning(bool warning)
        {
            _appSetting.OrderSaveNoMoreWarning = warning;
        }

        /// <summary>
        /// Accepts any object and ignores anything that is not a purchase order bill.
        /// </summary>
        public void SetIgnoreOff(object info)
        {
            var tempInfo = info as PurchaseOrderBillInfo;
            if (tempInfo == null)
                return;

            // TotalDays is truncated toward zero. A deadline 1.5 days ahead gives 1, and one 0.5
            // days past gives 0. Both count as not yet overdue, as does a missing deadline.
            var days = tempInfo.DeliveryDeadlineDate.HasValue ? (int)(tempInfo.DeliveryDeadlineDate.Value - DateTime.Now).TotalDays : 0;
            // The flag is cleared and the bill saved when it is not yet overdue or fully
            // delivered. For example, a deadline two days past gives days = -2, and the flag stays
            // unless ProdStatus is "全部交付".
            if (tempInfo.IsIgnoreRemind)
            {
                if ((days >= 0) || tempInfo.ProdStatus == "全部交付")
                {
                    tempInfo.IsIgnoreRemind = false;
                    _repository.Save(info, true);
                }
            }
        }

        /// <summary>
        /// The current screen is closed before anything else. The read view opens only if the
        /// container screen is still active, and it shows `_successMsg` if one was set, else the
        /// localized new or modify message.
        /// </summary>
        private void NavigateReadView(string message = null)
        {
            #region 关闭当前

            SelectedManagerWhenNewSaved();

            this.TryClose();

            #endregion
            if (!this.ContainerViewModel.IsActive)
            {
                return;
            }

            // The read view is given the same bill object that was just saved.
            IReadPurchaseOrderBillDetailViewModel read = IocApp.Get<IReadPurchaseOrderBillDetailViewModel>();
            read.InitRead(this._currentInfo);
            this.ContainerViewModel.ShowScreenInMe(read);

            var defaultMessage = LanguageReader.GetValue(this.DetailViewModelMode == DetailViewModelMode.New ? "Message_NewSuccessfully" : "Message_ModifySuccessfully");
            read.ShowSuccess(_successMsg.IsNotNullOrEmpty() ? _successMsg : defaultMessage);
        }

        #endregion
        #region Copy
        /// <summary>
        /// Opens a selection list of requisition bills sorted by BillNo, newest first. On a pick,
        /// the requisition's read view is loaded and its Order() is called, then this screen
        /// closes. A null pick returns without closing the child view.
        /// </summary>
        public override void CopyFromSuperiorBill()
        {
            IPurchaseRequisitionBillSelectionListManagerViewModel selectionListViewModel = IocApp.Get<IPurchaseRequisitionBillSelectionListManagerViewModel>();
            selectionListViewModel.InitInfoCollectionView(
                () =>
                {
                    IPurchaseRequisitionBillRepository repository = IocApp.Get<IPurchaseRequisitionBillRepository>();
                    return repository.Query<PurchaseRequisitionBillInfo>(null, true).List();
                },
                "BillNo", ListSortDirection.Descending,
                 new Action<object>((x) =>
                 {
                     if (x == null)
                     {
                         return;
                     }
                     this._anotherInfo = x as PurchaseRequisitionBillInfo;

                     IReadPurchaseRequisitionBillDetailViewModel detail = IocApp.Get<IReadPurchaseRequisitionBillDetailViewModel>();
                     detail.InitRead(this._anotherInfo);
                     detail.Order();
                     this.TryClose();
                 }));

            ActivateItem(selectionListViewModel);
            // The child view is expanded only after the list has been activated in it.
            _childView.WindowState = ChildViewState.Expand;
        }

        /// <summary>
        /// The province is set before the city because the province-change handler resets the city
        /// code to "-1"; the next line then overwrites it with the address's own city code.
        /// </summary>
        protected override void LoadAddressInfo(DeliveryAddress selectedAddress)
        {
            this.CurrentInfo.DeliveryProvinceCode = selectedAddress.ReceiverProvinceCode;
            this.CurrentInfo.DeliveryProvinceText = selectedAddress.ReceiverProvinceText;
            this.CurrentInfo.DeliveryCityCode = selectedAddress.ReceiverCityCode;
            this.CurrentInfo.DeliveryCityText = selectedAddress.ReceiverCityText;
            this.CurrentInfo.DeliveryAddress = selectedAddress.ReceiverAddress;
        }
        /// <summary>
        /// Same flow as CopyFromSuperiorBill, but for quote bills, and the child view is closed
        /// before the pick is checked.
        /// </summary>
        public void CopyFormQuoteBill()
        {
            IQuoteBillSelectionListManagerViewModel selectionListViewModel = IocApp.Get<IQuoteBillSelectionListManagerViewModel>();
            selectionListViewModel.InitInfoCollectionView(
                () =>
                {
                    IQuoteBillRepository repository = IocApp.Get<IQuoteBillRepository>();
                    return repository.Query<QuoteBillInfo>().List();
                },
                "BillNo", ListSortDirection.Descending,
                 new Action<object>((x) =>
                 {
                     CloseChildView();
                     if (x == null)
                     {
                         return;
                     }
                     this._anotherInfo = x as QuoteBillInfo;

                     IReadQuoteBillDetailViewModel detail = IocApp.Get<IReadQuoteBillDetailViewModel>();
                     detail.InitRead(this._anotherInfo);
                     detail.Order();
                     this.TryClose();
                 }));

            ActivateItem(selectionListViewModel);
            _childView.WindowState = ChildViewState.Expand;
        }
        #endregion

        #region Read

        /// <summary>
        /// Without a supplier there is nothing to show, so no dialog opens.
        /// </summary>
        public void ReadSupplier()
        {
            if (this._currentInfo.SupplierInfo == null)
            {
                return;
            }
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.OnlyRead, this._currentInfo.SupplierInfo);
        }

        #endregion

        #region Copy
        public bool CanCopyFrom
        {
            get { return _canCopyFrom; }
        }

        #endregion

        #region Confirm
        public bool CanConfirm
        {
            get { return _canConfirm; }
        }

        #endregion

        #region EditProd
        public bool CanEditProd
        {
            get { return _canEditProd; }
        }
        #endregion
        /// <summary>
        /// Resolved from the container on every get.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return IocApp.Get<IContainerPurchaseOrderBillManagerViewModel>(); }
        }
        #region Prod
        /// <summary>
        /// Writes the newest stored name into the matching header field; Unit and any other type
        /// fall through unchanged, and a null param is ignored.
        /// </summary>
        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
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
                case CommonParamType.PaymentConvention:
                    _currentInfo.PaymentConvention = param.ParamName;
                    break;
                case CommonParamType.PaymentMode:
                    _currentInfo.PaymentMode = param.ParamName;
                    break;
                case CommonParamType.ProjectName:
                    _currentInfo.ProjectName = param.ParamName;
                    break;
            }
        }

        protected override ProdInfoOfBill NewProdInfo
        {
            get { return ProdInfoOfPurchaseOrder.New(); }
        }

        /// <summary>
        /// Only sums the existing line amounts; SumAll is what recomputes each Amount.
        /// </summary>
        protected override void SumAggregateAmount()
        {
            _currentInfo.AggregateAmount = _currentInfo.UIProdInfos.Sum<ProdInfoOfPurchaseOrder>(x => x.Amount);
        }

        /// <summary>
        /// Each line's Amount becomes Quantity times UnitPrice, with null counting as 0, so
        /// quantity 3 at price 2.5 gives 7.5. A line with no price gives 0. AggregateAmount is not
        /// updated here.
        /// </summary>
        public virtual void SumAll()
        {
            foreach (var c in _currentInfo.UIProdInfos)
            {
                c.Amount = ((c.Quantity != null) ? ((decimal)c.Quantity.Value) : 0) * ((c.UnitPrice != null) ? c.UnitPrice.Value : 0);
            }
        }
        /// <summary>
        /// 打开ProductSelectionChildView
        /// </summary>
        /// <param name="currentProdInfo">当前产品信息</param>
        public void OpenProductSelectionChildView(ProdInfoOfPurchaseOrder currentProdInfo)
        {
            // The product list is filtered only when the supplier has a SupplierNo, and then only
            // products listing that supplier are shown. On a pick, the given line is replaced and
            // missing unit prices are filled. The last action, which shows the child view, is
            // passed in for InitInfoCollectionView to call.
            IProductSelectionListManagerViewModel viewModel = IocApp.Get<IProductSelectionListManagerViewModel>();
            viewModel.InitInfoCollectionView(
                GetAllProducts,
                this._currentInfo.SupplierInfo.SupplierNo != null
                    ? new Func<object, bool>(p => p.SaftyGetProperty<bool, ProdInfo>(info => this._currentInfo.SupplierInfo.SupplierNo == null || info.SupplierNos.Any(x => x == this._currentInfo.SupplierInfo.SupplierNo)))
                    : null,
                new Action<object>(
                    x =>
                    {
                        CloseChildView();
                        if (x == null)
                        {
                            return;
                        }
                        ProdInfo selectedInfo = (ProdInfo)x;
                        this._currentInfo.ReplaceProdInfo(currentProdInfo, selectedInfo);
                        AddReferencePrice();

                    }),
            new Action(() =>
            {
                ActivateItem(viewModel);
                _childView.WindowState = ChildViewState.Expand;
            }));
        }

        /// <summary>
        /// Same supplier filter as the single picker, but many products can be added at once.
        /// </summary>
        public void OpenProductMultiSelectionChildView()
        {
            IProductMultiSelectionListManagerViewModel viewModel = IocApp.Get<IProductMultiSelectionListManagerViewModel>();
            viewModel.InitInfoCollectionView(
                GetAllProducts,
                this._currentInfo.SupplierInfo.SupplierNo != null
                    ? new Func<object, bool>(p => p.SaftyGetProperty<bool, ProdInfo>(info => this._currentInfo.SupplierInfo.SupplierNo == null || info.SupplierNos.Any(x => x == this._currentInfo.SupplierInfo.SupplierNo)))
                    : null,
                new Action<object>(
                    x =>
                    {
                        CloseChildView();
                        if (x == null)
                        {
                            return;
                        }
                        // A result that is not a list of products is treated like an empty pick.
                        IList<ProdInfo> selectedInfos = x as IList<ProdInfo>;

                        if (selectedInfos == null || !selectedInfos.Any())
                        {
                            return;
                        }
                        // A new bill starts with one blank row, which is removed first. Picking
                        // two products then gives two lines, not three.
                        if (this._currentInfo.UIProdInfos != null && this._currentInfo.UIProdInfos.Count == 1 && String.IsNullOrEmpty(this._currentInfo.UIProdInfos[0].ProdName))
                        {
                            this._currentInfo.UIProdInfos.Clear();
                        }

                        this._currentInfo.AddProdInfos(selectedInfos);
                        AddReferencePrice();
                    }),
            new Action(() =>
            {
                ActivateItem(viewModel);
                _childView.WindowState = ChildViewState.Expand;
            }));
        }

        /// <summary>
        /// A null line means remove every selected line. The selection is copied to a list first
        /// because RemoveProdInfo changes the collection being iterated.
        /// </summary>
        public void RemoveProdInfos(ProdInfoOfPurchaseOrder currentProdInfo)
        {
            if (currentProdInfo == null)
            {
                var s = _currentInfo.UIProdInfos.ToList().Where(p => p.IsSelected);
                foreach (var item in s.ToList())
                {
                    _currentInfo.RemoveProdInfo(item);
                }
            }
            else
            {
                _currentInfo.RemoveProdInfo(currentProdInfo);
            }

            // At least one row is kept by adding a blank line when all are removed.
            if (_currentInfo.UIProdInfos.Count == 0)
            {
                _currentInfo.UIProdInfos.Add(ProdInfoOfPurchaseOrder.New());
            }

            SumAggregateAmount();
        }

        #endregion
        #region 参考价
        /// <summary>
        /// Only lines with no unit price take the product's ReferencePrice; prices already entered
        /// are kept. The product repository is queried once per line.
        /// </summary>
        private void AddReferencePrice()
        {
            IProductRepository prodRepo = IocApp.Get<IProductRepository>();
            foreach (var info in this._currentInfo.UIProdInfos)
            {
                if (info.UnitPrice != null)
                {
                    continue;
                }
                var refProd = prodRepo.Query<ProdInfo>(prod => prod.ProdNo == info.ProdNo).SingleOrDefault();
                if (refProd != null)
                {
                    info.UnitPrice = refProd.ReferencePrice;
                }
            }
        }
        #endregion
        #region Supplier
        /// <summary>
        /// If the first line has no ProdNo, no supplier filter is applied.
        /// </summary>
        public override Func<object, bool> FuncSupFilter()
        {
            if (CurrentInfo.UIProdInfos[0].ProdNo.IsNullOrEmpty())
            {
                return null;
            }
            else
            {
                IProductRepository repository = IocApp.Get<IProductRepository>();
                // Pairs every line with every product, keeps the pairs whose ProdNo matches,
                // flattens their SupplierNos, drops empty ones and removes duplicates. Lines P1
                // and P2 with suppliers {S1,S2} and {S2} give {S1,S2}. The product query runs once
                // per line.
                ProdSupplierNos = CurrentInfo.UIProdInfos
                    .SelectMany(c => repository.Query<ProdInfo>().List(), (c, p) => new { c, p })
                    .SelectMany(x => x.p.SupplierNos, (x, s) => new { x, s })
                    .Where(c => c.x.c.ProdNo == c.x.p.ProdNo).Select(s => s.s)
                    .Where(x => !string.IsNullOrEmpty(x)).Distinct().ToList();
            }
            // The returned filter passes each supplier to CheckRelation, which works against
            // ProdSupplierNos set above.
            return p => p.SaftyGetProperty<bool, SupplierInfo>(CheckRelation);
        }


        #endregion
        #region CustomProp

        public IList<OrderBillCustomPropInfo> OrderBillCustomPropInfos { get; set; }

        /// <summary>
        /// Exactly three slots are expected, and an existing list of three is kept. If the
        /// repository has fewer than three, three new blank entries are created; otherwise the
        /// repository's list is used as is.
        /// </summary>
        protected override void InitCustomPropInfos()
        {
            if (OrderBillCustomPropInfos != null && OrderBillCustomPropInfos.Count == 3)
            {
                return;
            }
            ICustomPropRepository repository = IocApp.Get<ICustomPropRepository>();
            IList<OrderBillCustomPropInfo> list = repository.OrderBillCustomPropInfos;
            if (list == null || list.Count < 3)
            {
                OrderBillCustomPropInfos = new ObservableCollection<OrderBillCustomPropInfo>();
                for (int i = 0; i < 3; i++)
                {
                    OrderBillCustomPropInfos.Add(OrderBillCustomPropInfo.New());
                }
            }
            else
            {
                OrderBillCustomPropInfos = list;
            }
        }

        /// <summary>
        /// An index past the end of the list does nothing. On return, only the prop name is copied
        /// into the slot at that index.
        /// </summary>
        public override void OpenCustomPropSelectionChildView(int index)
        {
            if (OrderBillCustomPropInfos == null || OrderBillCustomPropInfos.Count < index + 1)
            {
                return;
            }
            ICustomPropDetailViewModel viewModel = IocApp.Get<ICustomPropDetailViewModel>();

            viewModel.LoadModify<OrderBillCustomPropInfo>(OrderBillCustomPropInfos[index], new Action<object>(x =>
            {
                CloseChildView();
                if (x == null)
                {
                    return;
                }
                OrderBillCustomPropInfo info = x as OrderBillCustomPropInfo;
                if (info != null && OrderBillCustomPropInfos.Count > index)
                {
                    OrderBillCustomPropInfos[index].PropName = info.PropName;
                }

                // Runs on the UI thread. The first time a custom prop is edited (guide step 0),
                // the shell shows the next guide hint and step 1 is saved.
                Core.WPF.Common.Threads.UIThread.Invoke(() =>
                {
                    //第一步引导成功
                    var settings = AppSetting.LoadData(UnitOfWork.AppSettingPath);
                    if (settings.CustomPropGuideKnownStep == 0)
                    {
                        IocApp.Get<IShellViewModel>().ShowCustomPropGuideKnown = true;
                        settings.CustomPropGuideKnownStep = 1;
                        settings.SaveData(UnitOfWork.AppSettingPath);
                    }
                });

                this.MessagePopUpPanel.Show("Message_ModifySuccessfully");
            }));

            ActivateItem(viewModel);

            _childView.WindowState = ChildViewState.Expand;
        }

        #endregion
        #region From File

        public void OpenImportFileFilterDialog()
        {
            ViewManager.ShowDialog<IImportPurchaseOrderListExcelFilterDialogViewModel>();
        }
        #endregion
        #region Notify

        private void UIProdInfosPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The guard means HasChanged is only written on the first change; later edits return
            // at once.
            if (HasChanged) return;

            HasChanged = true;
        }

        /// <summary>
        /// Adding, removing or clearing lines marks the bill changed the same way.
        /// </summary>
        private void UIProdInfos_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (HasChanged) return;

            HasChanged = true;
        }

        /// <summary>
        /// Custom prop edits mark the bill changed the same way.
        /// </summary>
        private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (HasChanged) return;

            HasChanged = true;
        }
        #endregion
    }
}
