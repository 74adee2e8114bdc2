/*
 * Edits a quote bill that answers an inquiry bill, either built from a chosen inquiry or copied
 * from another quote. LoadNewInfo fills CurrentInfo from _anotherInfo and gives it a number under
 * the inquiry's number. OnViewLoaded subscribes to product row changes so edits set HasChanged.
 * Save runs a chain of checks, each of which warns and returns before anything is stored, then
 * calls base.Save, records units, adds the supplier to each product's supplier list and opens the
 * read view. For a new quote with no source bill, the first child-window load opens the inquiry
 * selection list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Attributes;
using Quabevo.Core.Infrastructure.EventAggregators;
using Quabevo.Core.Infrastructure.Exceptions;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Common.ViewDataCollection;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Interface.InquireBill;
using Quabevo.Module.Interface.InquireBill.ViewModels;
using Quabevo.Module.Interface.InquireBill.EventArgs;
using Quabevo.Module.Interface.InquireBill.Repositories;
using Quabevo.Module.Interface.QuoteBill.EventArgs;
using Quabevo.Module.Interface.QuoteBill.Repositories;
using Quabevo.Module.Interface.QuoteBill.ViewModels;
using Quabevo.Module.Interface.Supplier.EventArgs;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Core.WPF.Infrastructure.ViewDataCollection;
using Quabevo.Domain.Infrastructure;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Repository.Interface;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Module.Bill.Base;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.WPF.CoreEx.Views;
using Quabevo.Shell.Interface.Themes;

namespace Quabevo.Module.QuoteBill.ViewModels
{
    [InterceptWatcher]
    partial class QuoteBillDetailViewModel : BillDetailViewModel<QuoteBillInfo>, IQuoteBillDetailViewModel
    {
        /// <summary>
        /// Resolved from IocApp on every read, so the inquire-bill container manager is returned
        /// rather than a cached field.
        /// </summary>
        public override Core.ViewModelComponent.ViewModels.IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                return IocApp.Get<IContainerInquireBillManagerViewModel>();
            }
        }

        /// <summary>
        /// One day after the current moment, time of day kept: at 15:00 on the 10th this gives
        /// 15:00 on the 11th.
        /// </summary>
        public DateTime PriceExpiryStartDate { get { return DateTime.Now.AddDays(1); } }

        /// <summary>
        /// Set by LoadNewInfo: true only when the bill starts blank, false when it comes from a
        /// quote or an inquiry.
        /// </summary>
        public bool CanCopyFrom
        {
            get
            {
                return _canCopyFrom;
            }
        }
        public bool CanEditProd
        {
            get
            {
                return _canEditProd;
            }
        }

        private bool _canCopyFrom = true;
        private bool _canEditProd = true;

        /// <summary>
        /// Guards ChildViewLoaded so the inquiry selection list opens by itself only once per view
        /// model.
        /// </summary>
        private bool _isOpened = false;

        #region 报单管理

        /// <summary>
        /// Keeps the repository used here for mirrors, serial numbers, eviction and base saving.
        /// </summary>
        public QuoteBillDetailViewModel(IQuoteBillRepository repository)
        {
            _repository = repository;
            _newDiaplayName = "新建报价单";
            _modifyDiaplayName = "修改报价单";
            _readDiaplayName = "查看报价单详情";
        }

        /// <summary>
        /// With no source bill the quote starts blank and copying stays allowed. Otherwise copying
        /// is turned off and the number base is always an inquiry number, taken from the source
        /// quote's superior or from the source inquiry itself.
        /// </summary>
        public override void LoadNewInfo()
        {
            if (_anotherInfo == null)
            {
                _canCopyFrom = true;
                CurrentInfo = QuoteBillInfo.New();
            }
            else
            {
                string inquireBillInfoNo;
                _canCopyFrom = false;
                if (_anotherInfo is QuoteBillInfo)
                {
                    CurrentInfo = QuoteBillInfo.Copy(_anotherInfo as QuoteBillInfo);
                    // A copied quote takes its base number from the same superior inquiry, so it
                    // becomes a sibling quote under that inquiry.
                    inquireBillInfoNo = (_anotherInfo as QuoteBillInfo).SuperiorInfo.BillNo;
                }
                else
                {
                    _canCopyFrom = false;
                    // The source inquiry is fetched again through GetMirror before copying, and
                    // that fetched object replaces _anotherInfo.
                    _anotherInfo = _repository.GetMirror<InquireBillInfo>(_anotherInfo);
                    // Outside New mode the existing _currentInfo is passed to Copy as well as the
                    // inquiry.
                    if (DetailViewModelMode != DetailViewModelMode.New)
                        CurrentInfo = QuoteBillInfo.Copy(_anotherInfo as InquireBillInfo, _currentInfo);
                    else
                        CurrentInfo = QuoteBillInfo.Copy(_anotherInfo as InquireBillInfo);
                    inquireBillInfoNo = (_anotherInfo as InquireBillInfo).BillNo;
                }
                // Number is the inquiry number, a dash and the repository's serial: inquiry "Q100"
                // with serial 3 gives "Q100-3".
                _currentInfo.BillNo = string.Format("{0}-{1}", inquireBillInfoNo, _repository.SaftyGetProperty(r => r.GenerateSerialNo(inquireBillInfoNo)));
            }
            // Runs after CurrentInfo is assigned, so the base works on the bill built above.
            base.LoadNewInfo();
        }

        protected override ProdInfoOfBill NewProdInfo
        {
            get
            {
                return ProdInfoOfQuote.New();
            }
        }

        /// <summary>
        /// Handlers go only on rows present when the view loads; rows added later reach HasChanged
        /// here only through the collection handler.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            if (CurrentInfo.UIProdInfos != null)
            {

                CurrentInfo.UIProdInfos.Foreach(item => item.SubscribeNotify(ProdInfo_PropertyChanged));
                CurrentInfo.UIProdInfos.SubscribeCollectionNotify(UIProdInfos_CollectionChanged);
            }
        }

        void UIProdInfos_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Once HasChanged is true, further events do nothing.
            if (HasChanged) return;
            HasChanged = true;
        }

        void ProdInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (HasChanged) return;
            HasChanged = true;
        }

        public override  void Save()
        {
            // 判断至少包含有一个报价物品。
            if (this.CurrentInfo.ProdInfos.All(info => info.UnitPrice.IsNull()))
            {
                // Also reached when ProdInfos is empty, since All returns true for an empty
                // sequence.
                MessageDialogView.ShowWarning(SelfView, "请至少录入1条报价单价！",  MessageDialogButton.OK);
                return;
            }
            // 判断有效日期。。
            if (this.CurrentInfo.PriceExpiryDate <= this.CurrentInfo.QuoteDate)
            {
                // Equal dates fail too, because the expiry must be strictly later than QuoteDate.
                MessageDialogView.ShowWarning(SelfView, "价格有效期需晚于报价日期至少一天！", MessageDialogButton.OK);
                return;
            }
            if (DetailViewModelMode != DetailViewModelMode.New)
            {
                // The saved bill is fetched again, and any subordinate bill on it blocks
                // modification.
                var currentInfo= _repository.GetMirror<QuoteBillInfo>(_currentInfo);
                if (currentInfo.SubordinateInfos != null && currentInfo.SubordinateInfos.Count > 0)
                {
                    MessageDialogView.ShowWarning(SelfView, "该报价单已经发生了订购业务，不能进行修改！", MessageDialogButton.OK);
                    return;
                }
            }

            // The superior inquiry is checked for deletion through the inquire-bill repository,
            // then evicted from _repository and fetched again, and that object replaces
            // SuperiorInfo before base.Save.
            if (_currentInfo.SuperiorInfo != null)
            {
                var  inquireBillRepository = IocApp.Get<IInquireBillRepository>();
                var superiorInfo = inquireBillRepository.GetMirror<InquireBillInfo>(_currentInfo.SuperiorInfo);
                if (superiorInfo.IsDeleted)
                {
                    MessageDialogView.ShowWarning(SelfView, "对不起，该询价单已被删除，请重新选择询价单！", MessageDialogButton.OK);
                    return;
                }
                _repository.Evict(_currentInfo.SuperiorInfo);
                var inquireBillInfo = _repository.GetMirror<InquireBillInfo>(_currentInfo.SuperiorInfo);
                _currentInfo.SuperiorInfo = inquireBillInfo;
                // A new quote takes its number again now, so two quotes opened on the same inquiry don't share one.
                if (DetailViewModelMode == DetailViewModelMode.New)
                    _currentInfo.BillNo = string.Format("{0}-{1}", inquireBillInfo.BillNo, _repository.SaftyGetProperty(r => r.GenerateSerialNo(inquireBillInfo.BillNo)));
            }
            else
            {
                // A quote without a superior inquiry is never saved.
                MessageDialogView.ShowWarning(SelfView, "请选择询价单！", MessageDialogButton.OK);
                return;
            }

            // 判断金额是否为0元。
            if (IsAllAmountZero())
            {
                // Empty row lists also land here, because IsAllAmountZero is true for them.
                MessageDialogView.ShowWarning(SelfView, "物品报价不能全部为0！", MessageDialogButton.OK);
                return;
            }

            // 保存附件。
            if (!SaveAttachment(UrlHelper.DocumentPath))
            {
                // If attachments fail to save, Save returns before base.Save, so the bill itself
                // is not stored.
                return;
            }

            // Follow-up steps run only after the base save: each row's unit is stored as a common
            // Unit parameter, supplier references are updated, then the read view opens.
            base.Save();
            foreach (var item in _currentInfo.UIProdInfos)
            {
                SaveCommonParam(item.Unit, CommonParamType.Unit);
            }
            UpdateProdsReference();

            // The success message key depends on whether the bill was new or modified.
            NavigateReadView<IReadQuoteBillDetailViewModel>(DetailViewModelMode == DetailViewModelMode.New ? LanguageReader.GetValue("Message_NewSuccessfully") : LanguageReader.GetValue("Message_ModifySuccessfully"));

        }

        /// <summary>
        /// 使本次报价的产品的供应商引用中添加当前供应商。
        /// </summary>
        protected void UpdateProdsReference()
        {
            // Nothing is written when the quote has no supplier.
            var repository = IocApp.Get<IProductRepository>();
            if (CurrentInfo.SupplierInfo == null)
                return;

            foreach (var info in CurrentInfo.UIProdInfos)
            {
                // SingleOrDefault throws if two products share a number. It returns null if none
                // matches, and such a row is skipped.
                var inquireProd = repository.Query<ProdInfo>(x => x.ProdNo == info.ProdNo).SingleOrDefault();
                if (inquireProd == null)
                    continue;
                // A supplier number already listed is not added again, and only products that gain
                // a number are saved.
                if (inquireProd.SupplierNos.Contains(CurrentInfo.SupplierInfo.SupplierNo))
                    continue;
                inquireProd.SupplierNos.Add(CurrentInfo.SupplierInfo.SupplierNo);
                repository.Save(inquireProd, true);
            }
        }

        /// <summary>
        /// 当报单创建成功之后的动作，可以覆盖以发用于其他动作。
        /// </summary>
        protected override void SelectedManagerWhenNewSaved()
        {
            // Only after a new bill is saved, the list manager's filter is switched to
            // "AllQuoteManager"; the dynamic call is bound at run time.
            if (DetailViewModelMode == DetailViewModelMode.New)
                ((dynamic)ContainerViewModel.ListManagerViewModel).FilterSelectedItemChanged(null, new RoutedPropertyChangedEventArgs<object>(null, "AllQuoteManager"));
        }

        public override void CopyFromSuperiorBill()
        {
            // The inquiry list is sorted by BillNo, descending.
            var inquireBillSelectionListManagerViewModel = IocApp.Get<IInquireBillSelectionListManagerViewModel>();
            inquireBillSelectionListManagerViewModel.InitInfoCollectionView(GetDatas, "BillNo", System.ComponentModel.ListSortDirection.Descending, x =>
            {
                // The selection window closes first; a null choice ends there without changes.
                CloseChildView();
                if (x == null)
                    return;

                // The chosen inquiry becomes _anotherInfo, a read view of it is set up and its
                // Quote action is called, then this view closes.
                _anotherInfo = x as InquireBillInfo;
                var readInquireBillDetailViewModel = IocApp.Get<IReadInquireBillDetailViewModel>();
                readInquireBillDetailViewModel.InitRead(_anotherInfo);
                readInquireBillDetailViewModel.Quote();
                TryClose();
            });
            ActivateItem(inquireBillSelectionListManagerViewModel);
            // The selection window opens maximized.
            _childView.WindowState = ChildViewState.Maximized;
        }

        public override void ChildViewLoaded(ChildWindow childWindow)
        {
            base.ChildViewLoaded(childWindow);
            // Only a new quote without a source bill opens the selection list, and only on the
            // first load.
            if (_anotherInfo == null && DetailViewModelMode == DetailViewModelMode.New && !_isOpened)
            {
                CopyFromSuperiorBill();
                _isOpened = true;
            }
        }
        #endregion

        #region 校验


        /// <summary>
        /// 判断全部产品报价是否为0.
        /// </summary>
        public bool IsAllAmountZero()
        {
            // Compares each row's Amount with 0; an empty row list also gives true.
            return _currentInfo.UIProdInfos.All(x => x.Amount == 0);
        }

        public void ReadSupplier()
        {
            // Opens the supplier in a read-only dialog.
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.Read, _currentInfo.SupplierInfo);

        }

        public void ReadInquireBill()
        {
            // Opens the superior inquiry in a read-only dialog.
            ViewManager.ShowDetailDialog<IOnlyReadInquireBillDetailViewModel>(DetailViewModelMode.Read, _currentInfo.SuperiorInfo);
        }

        #endregion

        #region Amount Calculation
        protected override void SumAggregateAmount()
        {
            // Sums row amounts: rows of 10 and 2.5 give 12.5, and no rows give 0.
            _currentInfo.AggregateAmount = _currentInfo.UIProdInfos.Sum(x => x.Amount);
        }
        #endregion

        public override Func<object, bool> FuncSupFilter()
        {
            // Null is returned, meaning no supplier filter, when there are no rows or the first
            // row has no product number.
            if (_currentInfo.UIProdInfos.Count == 0 || _currentInfo.UIProdInfos[0].ProdNo.IsNullOrEmpty())
                return null;
            var repository = IocApp.Get<IProductRepository>();
            // Pairs each row with every product in the repository, flattens the product supplier
            // numbers and keeps those whose product number matches the row, distinct and
            // non-empty. Rows A and B, with A supplied by S1 and S2 and B by S2, give S1 and S2.
            ProdSupplierNos = CurrentInfo.UIProdInfos.SelectMany(c => repository.Query<ProdInfo>().List(), (c, p) => new { c, p }).SelectMany(c => c.p.SupplierNos, (c, s) => new { c, s }).Where(bs => bs.c.c.ProdNo == bs.c.p.ProdNo).Select(c => c.s).Distinct().Where(x => !string.IsNullOrEmpty(x)).ToList();
            return p =>
            {
                // Each candidate is judged by CheckRelation, called through SaftyGetProperty.
                return p.SaftyGetProperty<bool, SupplierInfo>(CheckRelation);
            };
        }

        public bool CanSupplierSave
        {
            get
            {
                // Recomputed from the current bill on every read.
                var isSupplierSaved = CurrentInfo.IsSupplierSaved;
                // A nonzero QuabevoUserId marks a quote generated on the customer side. Only such
                // a quote, with its supplier not yet saved, allows saving the supplier.
                var hasIsCustomerGenerated = this._currentInfo.QuabevoUserId != 0;

                return hasIsCustomerGenerated && !isSupplierSaved;
            }
        }
    }
}
