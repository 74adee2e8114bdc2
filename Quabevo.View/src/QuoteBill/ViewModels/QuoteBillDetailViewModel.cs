/*
 * Runs the screen for creating, editing or viewing a quote bill that is tied to an inquiry bill.
 * OnInitialize fills the quote by mode: a blank or copied quote in New, or a fresh mirror of the
 * stored quote in Modify. A new quote with no source opens an inquiry picker once, when its child
 * window loads. Save checks the inquiry, prices, expiry date and amounts, numbers new quotes and
 * persists the quote. It then links the products to the supplier, refreshes the inquiry lists and
 * switches to the read view. The supplier filters are built from the SupplierNos of the products
 * on the quote's lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Container;
using Quabevo.Core.Common;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.View.Interface.QuoteBill;
using Quabevo.View.Interface.InquireBill;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;
using Quabevo.Module.Bill.Base;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.ViewModelComponent.Interfaces;
using SOACaller = Quabevo.Core.Common.SOACaller;

namespace Quabevo.View.QuoteBill.ViewModels
{
    /// <summary>
    /// Detail view model for quote bills, built on the generic bill-with-products base, with
    /// ProdInfoOfQuote as the line type.
    /// </summary>
    public class QuoteBillDetailViewModel : BillDetailViewModelWithProd<QuoteBillInfo, ProdInfoOfQuote>, IQuoteBillDetailViewModel
    {
        #region Properties

        public override IContainerManagerViewModel ContainerViewModel
        {
            // Resolved from ClassFactory on every read; SelectedManagerWhenNewSaved reaches the
            // list manager through it.
            get { return ClassFactory.GetInstance<IContainerInquireBillManagerViewModel>(); }
        }

        /// <summary>
        /// Computed from the clock on each read, time of day included: read at 10:30 it gives 10:30
        /// on the next day. OnInitialize raises its change so bindings pick up a current value.
        /// </summary>
        public DateTime PriceExpiryStartDate
        {
            get { return DateTime.Now.AddDays(1); }
        }

        /// <summary>
        /// Set after the first automatic CopyFromSuperiorBill in ChildViewLoaded, so the picker is
        /// not reopened when the child view loads again.
        /// </summary>
        bool _isOpened;

        private bool _canCopyFrom = true;

        /// <summary>
        /// True only for a blank new quote; it turns false once a source bill is given or the quote
        /// is being modified.
        /// </summary>
        public bool CanCopyFrom
        {
            get { return _canCopyFrom; }
            set
            {
                _canCopyFrom = value;
                this.NotifyOfPropertyChange(() => CanCopyFrom);
            }
        }

        private bool _canEditProd = true;

        /// <summary>
        /// LoadModifyInfo sets this to false, and no shown code sets it back to true.
        /// </summary>
        public bool CanEditProd
        {
            get { return _canEditProd; }
            set
            {
                _canEditProd = value;
                this.NotifyOfPropertyChange(() => CanEditProd);
            }
        }

        IInquireService _inquireService;
        IQuoteService _quoteService;
        IProdInfoService _prodInfoService;

        #endregion

        public QuoteBillDetailViewModel(IInquireService inquireService, IQuoteService quoteService, IProdInfoService prodInfoService, ICommonParamService commonParamService)
        {
            _inquireService = inquireService;
            _quoteService = quoteService;
            _prodInfoService = prodInfoService;
            CommonParamService = commonParamService;

            // Window titles for the New, Modify and read-only modes.
            _newDiaplayName = "新建报价单";
            _modifyDiaplayName = "修改报价单";
            _readDiaplayName = "查看报价单详情";

        }


        protected override void OnInitialize()
        {
            // Content is loaded before base.OnInitialize runs; in ReadOnly and any other mode
            // nothing is loaded here.
            switch (DetailViewModelMode)
            {
                case DetailViewModelMode.New:
                    LoadNewInfo();
                    break;
                case DetailViewModelMode.Modify:
                    LoadModifyInfo();
                    break;
                default:
                    break;
            }

            this.NotifyOfPropertyChange(() => PriceExpiryStartDate);

            base.OnInitialize();
        }


        /// <summary>
        /// There are three cases. With no source bill the quote is blank. A source quote is copied,
        /// and its inquiry is fetched again by FK_INQUIRE_BILL_NO. Any other source is treated as
        /// an inquiry and copied. In the last two cases the bill number is the inquiry number, a
        /// dash, and the highest quote index plus one padded to two digits: max 3 gives N-04, and
        /// max 99 gives N-100.
        /// </summary>
        public override void LoadNewInfo()
        {
            if (_anotherInfo == null)
            {
                CanCopyFrom = true;
                CurrentInfo = QuoteBillInfo.New();
            }
            else
            {
                CanCopyFrom = false;
                string refSuperiorBillNo;
                if (_anotherInfo is QuoteBillInfo)
                {
                    CurrentInfo = QuoteBillInfo.Copy(_anotherInfo as QuoteBillInfo);
                    refSuperiorBillNo = (_anotherInfo as QuoteBillInfo).FK_INQUIRE_BILL_NO;
                    CurrentInfo.SuperiorInfo = _inquireService.GetInquireBillInfo(refSuperiorBillNo);
                }
                else
                {
                    CanCopyFrom = false;
                    // The related entity replaces the source before copying, so the BillNo read
                    // below comes from the fetched inquiry.
                    _anotherInfo = _inquireService.GetRelativeEntity(_anotherInfo as InquireBillInfo);
                    // Only Modify mode passes the current quote into the copy; otherwise null is
                    // passed.
                    CurrentInfo = QuoteBillInfo.Copy(_anotherInfo as InquireBillInfo, DetailViewModelMode == DetailViewModelMode.Modify ? _currentInfo : null);
                    refSuperiorBillNo = (_anotherInfo as InquireBillInfo).BillNo;
                }

                // The number is taken as max index plus one at load time for display; Save takes it
                // again, so a quote saved meanwhile on the same inquiry is counted.
                _currentInfo.BillNo = string.Format("{0}-{1}", refSuperiorBillNo, (_quoteService.GetQuoteMaxIndexNo(refSuperiorBillNo) + 1).ToString().PadLeft(2, '0'));
            }

            base.LoadNewInfo();
        }

        public override void LoadModifyInfo()
        {
            // The base load runs first; the quote and its inquiry are then replaced by fresh
            // mirrors from the services, so edits start from stored data.
            base.LoadModifyInfo();

            CurrentInfo = _quoteService.GetMirror(_currentInfo, true);
            _currentInfo.SuperiorInfo = _inquireService.GetMirror((_currentInfo.SuperiorInfo as InquireBillInfo), true);
            CanCopyFrom = false;

            // Raised after the reload so bindings read IsReadOnly again.
            this.NotifyOfPropertyChange(() => IsReadOnly);
            // Product lines are locked when the quote belongs to an inquiry, or when the view is
            // read-only.
            if (CurrentInfo.SuperiorInfo != null || DetailViewModelMode == DetailViewModelMode.ReadOnly)
            {
                CanEditProd = false;
            }
        }

        protected override ProdInfoOfBill NewProdInfo
        {
            get
            {
                // Lines added through the base class are quote-specific product lines.
                return ProdInfoOfQuote.New();
            }
        }

        /// <summary>
        /// Left empty, so refreshes of common parameters change nothing on this screen.
        /// </summary>
        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Each existing line and the line collection mark the view as changed on their first
            // notification. After that the handlers return at once, because HasChanged is already
            // true.
            if (CurrentInfo.UIProdInfos != null)
            {
                ((IList<ProdInfoOfQuote>)CurrentInfo.UIProdInfos).Foreach(item =>
                {
                    item.SubscribeNotify((sender, e) =>
                    {
                        if ((this.HasChanged))
                            return;
                        this.HasChanged = true;
                    }, this);
                });

                CurrentInfo.UIProdInfos.SubscribeCollectionNotify((sender, e) =>
                {
                    if ((this.HasChanged))
                        return;
                    this.HasChanged = true;
                }, this);
            }

            // Builds the supplier autocomplete once the lines are in place.
            InitAutoCompleteSupList();
        }

        /// <summary>
        /// The checks run in order, and the first one that fails shows a warning and returns before
        /// anything is written.
        /// </summary>
        public override void Save()
        {

            // 询价单
            InquireBillInfo inquireInfo;
            if (_currentInfo.SuperiorInfo != null)
            {
                // The inquiry is read again from the service, so a deletion made since the quote
                // was loaded is caught. If it still exists, the fresh copy replaces SuperiorInfo.
                inquireInfo = _inquireService.GetMirror((_currentInfo.SuperiorInfo as InquireBillInfo), true);
                if (inquireInfo.IsDeleted)
                {
                    MessageDialogView.ShowWarning(SelfView, "对不起，该询价单已被删除，请重新选择询价单！", MessageDialogButton.OK);
                    return;
                }
                else
                    CurrentInfo.SuperiorInfo = inquireInfo;
            }
            else
            {
                MessageDialogView.ShowWarning(SelfView, "请选择询价单！", MessageDialogButton.OK);
                return;
            }

            // 单价不能全部为空
            if (CurrentInfo.ProdInfos.All(info => info.UnitPrice.IsNull()))
            {
                MessageDialogView.ShowWarning(SelfView, "请至少录入1条报价单价！", MessageDialogButton.OK);
                return;
            }

            // 价格有效期比报价日期至少晚一天
            if (CurrentInfo.PriceExpiryDate <= CurrentInfo.QuoteDate)
            {
                MessageDialogView.ShowWarning(SelfView, "价格有效期需晚于报价日期至少一天！", MessageDialogButton.OK);
                return;
            }

            // 全部报价不能为0
            if (IsAllAmountZero())
            {
                MessageDialogView.ShowWarning(SelfView, "物品报价不能全部为0！", MessageDialogButton.OK);
                return;
            }

            // A new quote takes its number now, so two quotes opened on the same inquiry don't share one.
            if (DetailViewModelMode == DetailViewModelMode.New)
                _currentInfo.BillNo = string.Format("{0}-{1}", inquireInfo.BillNo, (_quoteService.GetQuoteMaxIndexNo(inquireInfo.BillNo) + 1).ToString().PadLeft(2, '0'));

            // 保存附件
            if (!SaveAttachment(SOACaller.UrlHelper.DocumentPath))
                return;

            base.Save();

            // The service writes ProdInfos; the lines edited on screen are in UIProdInfos.
            _currentInfo.ResetObservableCollection();
            _quoteService.Save(_currentInfo);

            // The supplier is related to every product number on the edited lines.
            _prodInfoService.AddRelation(CurrentInfo.SupplierInfo, CurrentInfo.UIProdInfos.Select(tr => tr.ProdNo).ToList());

            foreach (var item in _currentInfo.UIProdInfos)
            {
                // Each line's unit is recorded as a UnitParam common parameter.
                SaveCommonParam(item.Unit, CommonParamType.UnitParam);
            }

            // Runs after the quote is stored: product supplier lists are updated, then the
            // collections, then the inquiry quote counts. Last, the read view opens with a message
            // for a new or a modified quote.
            UpdateProdsReference();

            RefreshCollection();

            HandleOtherModelStatus();

            NavigateReadView<IReadQuoteBillDetailViewModel>(LanguageReader.GetValue(DetailViewModelMode == DetailViewModelMode.New ? "Message_NewSuccessfully" : "Message_ModifySuccessfully"));
        }

        /// <summary>
        /// Refreshes the quote count of the matching inquiry if it is held in the other module's
        /// loaded list. The inquiry lists are then refreshed whether or not a match was found.
        /// </summary>
        private void HandleOtherModelStatus()
        {
            InquireBillInfo otherInquireInfo = ListDataFactory.GetInstance().OtherModelLoadInquireInfos().FirstOrDefault(tr => tr.BillNo == CurrentInfo.FK_INQUIRE_BILL_NO);
            if (otherInquireInfo != null)
                _inquireService.RefreshQuoteCount(otherInquireInfo);

            ListDataFactory.GetInstance().RefreshInquires(Data.Service.DataRoutedType.RefreshData);
        }

        protected void UpdateProdsReference()
        {
            // Without a supplier there is nothing to record on the products.
            if (CurrentInfo.SupplierInfo == null)
                return;

            ProdInfo prodInfo;
            foreach (var item in CurrentInfo.UIProdInfos)
            {
                // Products not found by number are skipped.
                prodInfo = _prodInfoService.GetProdInfo(item.ProdNo);
                if (prodInfo == null)
                    continue;
                // The comma-joined list is split so only an exact supplier number counts as present.
                if (!prodInfo.SupplierNos.Split(',').Contains(CurrentInfo.SupplierInfo.SupplierNo))
                {
                    // The supplier number is appended to the list. For "S1,S2" plus S3 this gives
                    // "S1,S2,S3". An empty list first becomes ",S3", and TrimStart turns it into
                    // "S3". Only products that changed are saved.
                    prodInfo.SupplierNos += string.Format(",{0}", CurrentInfo.SupplierInfo.SupplierNo);
                    prodInfo.SupplierNos = prodInfo.SupplierNos.TrimStart(',');
                    _prodInfoService.Save(prodInfo);
                }
            }
        }

        protected override void SelectedManagerWhenNewSaved()
        {
            if (DetailViewModelMode == DetailViewModelMode.New)
            {
                // The call is bound at run time through dynamic, so a list manager without
                // FilterSelectedItemChanged throws at this point. The call passes
                // "AllQuoteManager" as the new value, so the list switches after a new quote is
                // saved.
                dynamic vm = ContainerViewModel.ListManagerViewModel;

                vm.FilterSelectedItemChanged(new System.Windows.RoutedPropertyChangedEventArgs<System.Object>(null, "AllQuoteManager"));
            }

        }

        public override void CopyFromSuperiorBill()
        {
            IInquireBillSelectionListManagerViewModel selectorManager = ClassFactory.GetInstance<IInquireBillSelectionListManagerViewModel>();
            // The other module's inquiries are shown sorted by BillNo, newest number first.
            selectorManager.InitInfoCollectionView(() =>
            {
                return Data.Service.ListDataFactory.GetInstance().OtherModelLoadInquireInfos().ToObservableCollection();
            }, "BillNo", System.ComponentModel.ListSortDirection.Descending, x =>
            {
                // The picker closes before the result is handled; cancelling gives null and leaves
                // this view as it is.
                CloseChildView();
                if (x == null)
                    return;
                // The chosen inquiry is stored as the source. The inquiry read view model's Quote
                // action then takes over, and this view model closes.
                _anotherInfo = x as InquireBillInfo;
                var readInquireBillDetailViewModel = ClassFactory.GetInstance<IReadInquireBillDetailViewModel>();
                readInquireBillDetailViewModel.InitRead(_anotherInfo);
                    InitAutoCompleteSupList();
                readInquireBillDetailViewModel.Quote();
                    TryClose();
            });
            ActivateItem(selectorManager);
            // The picker opens in full window size.
            _childView.WindowState = Core.WPF.Infrastructure.Controls.ChildViewState.Full;
        }

        /// <summary>
        /// 批量拷贝询价单
        /// </summary>
        public void BatchCopyFromInquire(int iInquireNums,int iQuoteTimes)
        {
            // For each of the first iInquireNums inquiries, out of at most 1000 fetched, this
            // creates iQuoteTimes quotes. Each quote uses the supplier at the same index, and the
            // quotes go through the same checks and writes as Save. There must be at least
            // iInquireNums inquiries and suppliers, or ElementAt throws. A failed check ends the
            // whole batch, not only the current quote.
            IInquireService inquireService = ClassFactory.GetInstance<IInquireService>();
            List<InquireBillInfo> inquireList = ClassFactory.GetInstance<IInquireService>().GetInquireInfos(false,0,1000);

            IEnumerable<SupplierInfo> supplierList = ClassFactory.GetInstance<ISupplierInfoService>().GetSupplierInfosList(false,0,1000);
            for (int j = 0; j < iInquireNums; j++)
            {
                var inquire = inquireList.ElementAt(j);
                for (int k = 0; k < iQuoteTimes; k++)
                {
                    DetailViewModelMode = DetailViewModelMode.New;
                    InquireBillInfo d = inquireService.GetRelativeEntity(inquire);
                    CurrentInfo = QuoteBillInfo.Copy(d, null);

                    // The number is computed again on each pass, after the previous save, so
                    // successive quotes on one inquiry get increasing numbers: with max 0 they get
                    // -01, then -02.
                    _currentInfo.BillNo = string.Format("{0}-{1}", (inquire.BillNo), (_quoteService.GetQuoteMaxIndexNo(inquire.BillNo) + 1).ToString().PadLeft(2, '0'));
                    base.LoadNewInfo();

                    foreach (var item in CurrentInfo.ProdInfos)
                    {
                        // Next(10, 40) excludes the upper bound, so unit prices run from 10 to 39;
                        // each amount is the price times the quantity.
                        item.UnitPrice = new Random().Next(10,40);
                        item.Amount = Convert.ToDecimal(item.UnitPrice) * Convert.ToDecimal(item.Quantity);
                        CurrentInfo.AggregateAmount += item.Amount;
                    }
                    var supplier = supplierList.ElementAt(j);
                    CurrentInfo.SupplierInfo = supplier;
                    CurrentInfo.SupplierName = supplier.SupplierName;
                    // The round trip through the short date string drops the time, leaving
                    // midnight 10 to 19 days ahead.
                    CurrentInfo.PriceExpiryDate = DateTime.Parse((DateTime.Now.AddDays(new Random().Next(10, 20))).ToShortDateString());
                    // Delivery days run from 3 to 5.
                    CurrentInfo.DeliveryDays = new Random().Next(3, 6);
                    // Contact fields are copied from the supplier's first main contact, if one
                    // exists.
                    var mainContacter = ClassFactory.GetInstance<SupplierInfoService>().getMainContacterInfos(supplier.Id).FirstOrDefault();
                    if (mainContacter != null)
                    {
                        _currentInfo.SupplierContacterName = mainContacter.ContacterName;
                        _currentInfo.SupplierMobie = mainContacter.Mobie;
                        _currentInfo.SupplierEmail = mainContacter.Email;
                        _currentInfo.SupplierTelCountryNo = mainContacter.TelCountryNo;
                        _currentInfo.SupplierTelNo = mainContacter.TelNo;
                        _currentInfo.SupplierFaxCountryNo = mainContacter.FaxCountryNo;
                        _currentInfo.SupplierFaxNo = mainContacter.FaxNo;
                    }
                    CurrentInfo.FK_SUPPLIER_NO = supplier.SupplierNo;

                    // 单价不能全部为空
                    if (CurrentInfo.ProdInfos.All(info => info.UnitPrice.IsNull()))
                    {
                        MessageDialogView.ShowWarning(SelfView, "请至少录入1条报价单价！", MessageDialogButton.OK);
                        return;
                    }

                    // 价格有效期比报价日期至少晚一天
                    if (CurrentInfo.PriceExpiryDate <= CurrentInfo.QuoteDate)
                    {
                        MessageDialogView.ShowWarning(SelfView, "价格有效期需晚于报价日期至少一天！", MessageDialogButton.OK);
                        return;
                    }

                    if (DetailViewModelMode != DetailViewModelMode.New)
                    {
                        QuoteBillInfo mirrorInfo = _quoteService.GetMirror(_currentInfo, false);
                        if (mirrorInfo.Status == "已订购")
                        {
                            MessageDialogView.ShowWarning(SelfView, "该报价单已经发生了订购业务，不能进行修改！", MessageDialogButton.OK);
                            return;
                        }
                    }
                    // 询价单
                    InquireBillInfo inquireInfo;
                    if (_currentInfo.SuperiorInfo != null)
                    {
                        inquireInfo = _inquireService.GetMirror((_currentInfo.SuperiorInfo as InquireBillInfo), true);
                        if (inquireInfo.IsDeleted)
                        {
                            MessageDialogView.ShowWarning(SelfView, "对不起，该询价单已被删除，请重新选择询价单！", MessageDialogButton.OK);
                            return;
                        }
                        else
                            CurrentInfo.SuperiorInfo = inquireInfo;
                    }
                    else
                    {
                        MessageDialogView.ShowWarning(SelfView, "请选择询价单！", MessageDialogButton.OK);
                        return;
                    }

                    // 全部报价不能为0
                    if (IsAllAmountZero())
                    {
                        MessageDialogView.ShowWarning(SelfView, "物品报价不能全部为0！", MessageDialogButton.OK);
                        return;
                    }

                    // 保存附件
                    if (!SaveAttachment(SOACaller.UrlHelper.DocumentPath))
                        return;

                    base.Save();

                    // Unlike Save, this call writes without first resetting the observable
                    // collection.
                    _quoteService.Save(_currentInfo);

                    _prodInfoService.AddRelation(CurrentInfo.SupplierInfo, CurrentInfo.UIProdInfos.Select(tr => tr.ProdNo).ToList());

                    foreach (var item in _currentInfo.UIProdInfos)
                    {
                        SaveCommonParam(item.Unit, CommonParamType.UnitParam);
                    }

                    UpdateProdsReference();
                }
            }
        }


        public override void ChildViewLoaded(Core.WPF.Infrastructure.Controls.ChildWindow childWindow)
        {
            base.ChildViewLoaded(childWindow);
            // Only a new quote with no source bill opens the picker, and only the first time its
            // child window loads.
            if (_anotherInfo == null && DetailViewModelMode == DetailViewModelMode.New && !_isOpened)
            {
                CopyFromSuperiorBill();
                _isOpened = true;
            }

        }

        public bool IsAllAmountZero()
        {
            // Also returns true when there are no lines.
            return _currentInfo.UIProdInfos.All(x => x.Amount == 0);
        }
        #region 查看供应商详情
        public void ReadSupplier()
        {
            // Opens a read-only dialog for the quote's current supplier.
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.ReadOnly, CurrentInfo.SupplierInfo);
        }
        #endregion

        #region 查看询价单详情
        public void ReadInquireBill()
        {
            // Opens a read-only dialog for the quote's inquiry.
            ViewManager.ShowDetailDialog<IOnlyReadInquireBillDetailViewModel>(DetailViewModelMode.ReadOnly, CurrentInfo.SuperiorInfo);
        }
        #endregion

        #region override

        protected override void SumAggregateAmount()
        {
            // Each line is rounded to two places, halves away from zero, before summing: 1.005 and
            // 2.115 give 1.01 + 2.12 = 3.13.
            CurrentInfo.AggregateAmount = CurrentInfo.UIProdInfos.Sum(x => decimal.Round(x.Amount, 2, MidpointRounding.AwayFromZero));
        }

        public override Func<object, bool> FuncSupFilter()
        {
            // Returns no filter while there are no lines or the first line has no product number.
            if (_currentInfo.UIProdInfos.Count == 0 || _currentInfo.UIProdInfos[0].ProdNo.IsNullOrEmpty())
            {
                return null;
            }

            // New supplier numbers are added to whatever the property already holds, so entries
            // from earlier calls stay in the list.
            ProdSupplierNos = ProdSupplierNos ?? new List<string>();
            var prods = _prodInfoService.GetViewList().ToList();
            // Products are matched to the lines by ProdNo, and their comma lists are split with
            // empty entries dropped. Products "A,B" and "B,C" give A, B, C after Distinct.
            var list = (from c in _currentInfo.UIProdInfos from p in prods where c.ProdNo == p.ProdNo select p).Select(a => a.SupplierNos).Where(x => !string.IsNullOrEmpty(x)).ToList();
            foreach (var item in
               (from item in list
                from supplierNo in item.Split(',')
                where !string.IsNullOrEmpty(supplierNo)
                select supplierNo))
            {
                ProdSupplierNos.Add(item);
            }

            ProdSupplierNos = ProdSupplierNos.Distinct().ToList();

            // The predicate reads ProdSupplierNos each time it runs, so a later reassignment of
            // the property changes what it accepts. Anything that is not a SupplierInfo is
            // rejected.
            return new Func<object, bool>(obj =>
            {
                SupplierInfo Item = obj as SupplierInfo;
                if (Item == null)
                    return false;
                if (ProdSupplierNos.Contains(Item.SupplierNo))
                    return true;
                else
                    return false;
            });

        }

        /// <summary>
        /// Offered only while the supplier is unsaved and the quote has a nonzero QuabevoUserId.
        /// </summary>
        public bool CanSupplierSave { get { return CurrentInfo.IsSupplierSaved == false && CurrentInfo.QuabevoUserId != 0; } }

        public object GetRelativeEntity(object obj)
        {
            // A quote is swapped for the service's related entity; any other object, null
            // included, is returned unchanged.
            QuoteBillInfo info = obj as QuoteBillInfo;
            if (info != null)
            {
                return _quoteService.GetRelativeEntity(info);

            }
            return obj;
        }
        #endregion

        /// <summary>
        /// 关联供应商过滤条件
        /// </summary>
        public List<string> GetAutoCompleteSupList()
        {
            // Builds the same supplier-number set as FuncSupFilter, but in a new list on each
            // call, without storing it.
            if (_currentInfo.UIProdInfos.Count == 0 || _currentInfo.UIProdInfos[0].ProdNo.IsNullOrEmpty())
            {
                return null;
            }
            List<string> cSupplierNos = new List<string>();
                var prods = _prodInfoService.GetViewList().ToList();
                var list = (from c in _currentInfo.UIProdInfos from p in prods where c.ProdNo == p.ProdNo select p).Select(a => a.SupplierNos).Where(x => !string.IsNullOrEmpty(x)).ToList();
                foreach (var item in
                   (from item in list
                    from supplierNo in item.Split(',')
                    where !string.IsNullOrEmpty(supplierNo)
                    select supplierNo))
                {
                    cSupplierNos.Add(item);
                }
            return cSupplierNos.Distinct().ToList();

        }
    }



}
