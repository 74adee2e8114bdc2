/*
 * Drives the invoice detail screen, where an invoice bill and the purchase-order records it covers
 * are created, edited and saved. A new invoice starts empty or is copied from another invoice or a
 * purchase order, and its bill number is built from today's date and a serial derived from the
 * service's max count. Picking a supplier clears the order lines and fills empty fields from that
 * supplier's latest invoice. Order lines are then chosen from that supplier's purchase orders
 * through a single-select or multi-select list. Save checks the invoice number for duplicates,
 * drops a lone blank order line, totals line payments, saves attachments, persists through the
 * invoice service and refreshes the shared list data. The HasChanged and IsEdit flags decide when
 * the line total also overwrites the invoice Amount.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.Module.Bill.Base;
using Quabevo.Core.Infrastructure.Extensions;

using Quabevo.Core.WPF.Infrastructure.Commands;
using Caliburn.Micro;
using System.Windows.Controls.Primitives;
using Quabevo.View.Interface.Invoice;
using Quabevo.View.Interface.Paymentrecord;
using Quabevo.View.Interface.PurchaseOrderBill;

using Quabevo.Special.Theme.Views;
using Quabevo.Core.Common.SOACaller;
namespace Quabevo.View.Invoice.ViewModels
{
    /// <summary>
    /// Detail view model for InvoiceBillInfo. Every load path leaves at least one order line in
    /// BillInfoOfInvoices, using a blank placeholder line with an empty BillNo when nothing is
    /// linked, so the grid always has a row to edit.
    /// </summary>
    public class InvoiceDetailViewModel : BillDetailViewModel<InvoiceBillInfo>, IInvoiceDetailViewModel
    {
        private readonly IInvoiceService InvoiceService;

        private IPaymentrecordInfoService PaymentrecordInfoService;
        protected IPurchaseOrderService PurchaseOrderService;

        /// <summary>
        /// Set by the duplicate-number check in Save. The InvoiceNo change handler in OnViewLoaded
        /// clears it, so the warning stops blocking once the user edits the number.
        /// </summary>
        private bool _isSameNoInNormal = false;

        /// <summary>
        /// Enables the purchase-order lookup button. Both load paths set it to true, and
        /// ButtonIsEnabledWtihSupplier sets it from whether the supplier box has text.
        /// </summary>
        public bool PurchaseOrderAddButtonIsEnabled
        {
            get
            {
                return _purchaseOrderAddButtonIsEnabled;
            }
            set
            {

                _purchaseOrderAddButtonIsEnabled = value;
                NotifyOfPropertyChange(()=> PurchaseOrderAddButtonIsEnabled);
            }
        }

        public bool IsSameNoInNormal
        {
            get
            {
                return _isSameNoInNormal;
            }
            set
            {
                _isSameNoInNormal = value;
                NotifyOfPropertyChange(() => IsSameNoInNormal);
            }
        }

        public bool IsSupplierNameNull
        {
            // Read-only and computed, so nothing raises its change notice by itself; the methods
            // that change the supplier or reload the record raise it by hand.
            get { return CurrentInfo.SupplierName.IsNullOrEmpty();
            }
        }

        public bool IsValidatorEnabled
        {
            get 
            {
                // False only for the placeholder state, meaning exactly one line whose BillNo is
                // empty. Code that adds or removes lines raises this property's change notice by
                // name so bound validators re-read it.
                if (CurrentInfo.BillInfoOfInvoices.Count==1 &&
                    string.IsNullOrEmpty(CurrentInfo.BillInfoOfInvoices.First().BillNo) )
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Becomes true in TextChange once the user's Amount differs from the line total. After
        /// that, SumInvoiceAmount updates only the total and no longer overwrites Amount.
        /// </summary>
        public bool IsEdit { get; set; }

        public InvoiceDetailViewModel(IInvoiceService _invoiceService, IPurchaseOrderService _purchaseOrderService
            , IPaymentrecordInfoService _paymentrecordInfoService,ICommonParamService commonParamService)
        {
            // Stores the services and sets the window titles used in new, modify and read modes.
            this.InvoiceService = _invoiceService;
            this.PurchaseOrderService = _purchaseOrderService;
            this.PaymentrecordInfoService = _paymentrecordInfoService;
            this.CommonParamService = commonParamService;
            _newDiaplayName = "新建发票记录";
            _modifyDiaplayName = "修改发票记录";
            _readDiaplayName = "查看发票记录";
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            // Resolved from ClassFactory on each access. SelectedManagerWhenNewSaved reaches the
            // invoice list manager through it.
            get { return ClassFactory.GetInstance<IContainerPaymentrecordManagerViewModel>(); }
        }



        /// <summary>
        /// The order of steps matters: duplicate check, field errors, order-line check, line total,
        /// attachments, then persistence and list refresh. Any early return leaves nothing
        /// persisted.
        /// </summary>
        public override void Save()
        {

            // With an empty InvoiceNo the check is skipped and IsSameNoInNormal keeps its last
            // value.
            if (!string.IsNullOrEmpty(_currentInfo.InvoiceNo))//发票编号为空就不检验
            {
                IsSameNoInNormal = InvoiceService.IsSameNoInNormal(_currentInfo);
            }

            // A number already used by another invoice stops the save as a field error does.
            if (IsSameNoInNormal)
            {
                MessageDialogView.ShowWarning(SelfView, "Validation_InfoIsWrong");
                return;
            }
            if (HasError)
                return;

            // True when the invoice links no order: either there is no line list or there is only
            // the blank placeholder line.
            if (_currentInfo.BillInfoOfInvoices == null || (_currentInfo.BillInfoOfInvoices != null && (_currentInfo.BillInfoOfInvoices.Count == 1) && _currentInfo.BillInfoOfInvoices[0].BillNo.IsNullOrEmpty()))
            {
                // The prompt appears unless the user ticked its "don't remind" box, which
                // SaveSetting stores. Cancel aborts the save and keeps the placeholder line.
                if (!AppSetting.LoadData().InvoiceNotWarnAgain)
                {
                    if (MessageDialogResult.Cancel ==
                       MessageDialogView.ShowMemoryDialog(this.SelfView, "填写订单信息后，可追踪订单的已到/未到发票情况，确认不填写吗？", "不再提醒", SaveSetting))
                        return;
                    else //如果没有对应的订单记录就清空
                    {
                        // Confirming, or having opted out of the prompt, removes the placeholder
                        // so the saved invoice has no empty order record.
                        if (_currentInfo.BillInfoOfInvoices != null)
                        {
                            this._currentInfo.BillInfoOfInvoices.Clear();
                        }
                    }
                }
                else
                {
                    if (_currentInfo.BillInfoOfInvoices != null)//发票单据的行项目
                    {
                        this._currentInfo.BillInfoOfInvoices.Clear();
                    }

                }
            }

            #region 二开定制内容

            // Recomputes PaymentAggregateAmount from the current lines before persisting. Amount
            // is not touched here.
            this.SumAmount();

            //附件保存
            string urlPrefix = UrlHelper.DocumentPath; //和配置文件保持一致
            // A failed attachment save returns before base.Save, so the invoice itself is not
            // stored either.
            if (!this.SaveAttachment(urlPrefix))
            {
                return;
            }

            #endregion

            base.Save();

            //保存历史记录中的属性 有选择列表选项的
            if (!string.IsNullOrEmpty(CurrentInfo.InvoiceType))
            {
                // Records the chosen invoice type as a common parameter so it appears in the type
                // list later.
                SaveCommonParam(CurrentInfo.InvoiceType, CommonParamType.InvoiceType);
            }

            InvoiceService.Save(CurrentInfo);
            // Reloads the shared invoice list, then removes and re-adds CurrentInfo, so the list
            // holds this instance once whether or not it was already there.
            ListDataFactory.GetInstance().UILoadInvoiceBillInfos(LoadType.OtherModule);

            if (ListDataFactory.GetInstance().InvoiceBillInfos.Contains(CurrentInfo))
                ListDataFactory.GetInstance().InvoiceBillInfos.Remove(CurrentInfo);
            ListDataFactory.GetInstance().InvoiceBillInfos.Add(CurrentInfo);

            //刷新列表中界面数据
            RefreshCollection();

            // The success message key depends on whether the screen was in New mode or modify
            // mode.
            NavigateReadView<IReadInvoiceDetailViewModel>(LanguageReader.GetValue(DetailViewModelMode == DetailViewModelMode.New ? "Message_NewSuccessfully" : "Message_ModifySuccessfully"));
        }

        /// <summary>
        /// New-invoice setup. The record is blank when _anotherInfo is null, or a copy of a source
        /// invoice or purchase order when it is set. Both paths assign a fresh bill number.
        /// </summary>
        public override void LoadNewInfo()
        {
            LoadCommonParamList("InvoiceTypeParam");
            if (this._anotherInfo == null)
            {
                // The blank invoice gets one placeholder order line so the grid shows an editable
                // row.
                CurrentInfo = InvoiceBillInfo.New();
                _currentInfo.BillInfoOfInvoices.Add(BillRecordInfoOfInvoice.New());
                long maxCountBill = InvoiceService.GetMaxCount();
                // The bill number is "FP-", then today's date as yyyyMMdd, then "-" and the serial
                // that GenerateSerialNo builds from the max count with width argument 4.
                CurrentInfo.BillNo = string.Format("FP-{0}-{1}", DateTime.Now.ToString("yyyyMMdd"), this.GenerateSerialNo(maxCountBill, 4, DateTime.Now));
            }
            else
            {

                if (_anotherInfo is InvoiceBillInfo)
                {
                    CurrentInfo = InvoiceBillInfo.Copy(_anotherInfo as InvoiceBillInfo);
                }
                else if (_anotherInfo is PurchaseOrderBillInfo)
                {
                    CurrentInfo = InvoiceBillInfo.Copy(_anotherInfo as PurchaseOrderBillInfo);

                }
              
                long maxCountBill = InvoiceService.GetMaxCount();
                CurrentInfo.BillNo = string.Format("FP-{0}-{1}", DateTime.Now.ToString("yyyyMMdd"), this.GenerateSerialNo(maxCountBill, 4, DateTime.Now));
                // Order records derived from the copy source. An empty result gets one placeholder
                // line; a null result becomes an empty collection with no placeholder.
                var items = InvoiceService.CopyOrderRecond(CurrentInfo, _anotherInfo);
                if (items != null && !items.Any())
                {
                    items.Add(BillRecordInfoOfInvoice.New());
                }
                CurrentInfo.BillInfoOfInvoices = new ObservableCollection<BillRecordInfoOfInvoice>(items ?? new List<BillRecordInfoOfInvoice>());
                CurrentInfo.PaymentAggregateAmount = new decimal(0);
                if (CurrentInfo.BillInfoOfInvoices != null && CurrentInfo.BillInfoOfInvoices.Any())
                {
                    // Sum skips null PaymentAmount values. For example, lines paying 100 and 50.25
                    // set both PaymentAggregateAmount and Amount to 150.25. A single placeholder
                    // line gives 0.
                    CurrentInfo.PaymentAggregateAmount = CurrentInfo.BillInfoOfInvoices.Sum(item => item.PaymentAmount).Value;
                    CurrentInfo.Amount = CurrentInfo.PaymentAggregateAmount;
                }
                PurchaseOrderAddButtonIsEnabled = true;
                NotifyOfPropertyChange(()=> IsSupplierNameNull);
            }
            // The base is called only after CurrentInfo is fully built, so it works on the
            // prepared record.
            base.LoadNewInfo();
        }

        public override void LoadModifyInfo()
        {
            // The base runs first, and CurrentInfo is then replaced by the full mirror from the
            // service, including its order lines.
            base.LoadModifyInfo();
            CurrentInfo = GetAllMirror(_currentInfo);
            if (_currentInfo.BillInfoOfInvoices != null && _currentInfo.BillInfoOfInvoices.Any())
            {
                // Rewraps the loaded lines in a new ObservableCollection. A null or empty list
                // instead gets one placeholder line.
                _currentInfo.BillInfoOfInvoices = new ObservableCollection<BillRecordInfoOfInvoice>(_currentInfo.BillInfoOfInvoices);
            }
            else
            {
                _currentInfo.BillInfoOfInvoices = new ObservableCollection<BillRecordInfoOfInvoice>();
                _currentInfo.BillInfoOfInvoices.Add(BillRecordInfoOfInvoice.New());

            }
            // The invoice-type list may already hold entries, for example when returning to this
            // screen, so it is reloaded only when it is missing or empty.
            if (InvoiceTypeParams == null || InvoiceTypeParams.Count <= 0)//因为回退时有这个属性 所以重新加载，并赋值默认值
            {
                LoadCommonParamList("InvoiceTypeParam");
            }
            // Only the line total is recomputed; the stored Amount stays as loaded.
            SumAmount();

            //默认情况下采购订单查找带回按钮可用
            PurchaseOrderAddButtonIsEnabled = true;
            NotifyOfPropertyChange(()=> IsSupplierNameNull);
        }

        private InvoiceBillInfo GetAllMirror(InvoiceBillInfo info)
        {
            return InvoiceService.GetMirror(info, true);
        }

        /// <summary>
        /// Hooks change tracking after the view loads.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            //用户更改任意关键数据在这里实现
            this._currentInfo.SubscribeNotify((sender, e) =>
            {
                if (e.PropertyName == "InvoiceNo")
                {
                    // Editing the number clears any earlier duplicate result, so the warning no
                    // longer blocks saving.
                    IsSameNoInNormal = false;
                }
            }, this);
            //用户更改列表项关键数据在这里实现
            if (_currentInfo.BillInfoOfInvoices == null) return;
            // Any add or remove of a line marks the record changed. Lines added later are caught
            // only by this collection handler, not by per-line handlers.
            this._currentInfo.BillInfoOfInvoices.SubscribeCollectionNotify((sender, e) =>
            {
                if (HasChanged) return;
                HasChanged = true;
            }, this);

            // Property edits on the lines present now also mark the record changed. Only the first
            // change matters, because HasChanged is never reset here.
            this._currentInfo.BillInfoOfInvoices.Foreach(item =>
            {
                item.SubscribeNotify((sender, e) =>
                {
                    if (HasChanged) return;
                    HasChanged = true;
                }, this);
            });
        }

        /// <summary>
        /// Fills only empty InvoiceType, TaxRate and Remarks from the supplier's most recent
        /// invoice. It does nothing without a supplier or when all three are already filled, and it
        /// treats a result with Id &lt;= 0 as no history.
        /// </summary>
        private void LoadRecentTaxRate()
        {
            if (_currentInfo == null || _currentInfo.SupplierName.IsNullOrEmpty() ||
                (_currentInfo.InvoiceType.IsNotNullOrEmpty() && _currentInfo.TaxRate.IsNotNullOrEmpty()
                && _currentInfo.Remarks.IsNotNullOrEmpty()))
                return;
            var recentInfo = InvoiceService.GetLastestInfo(this._currentInfo.SupplierName);
            if (recentInfo == null || recentInfo.Id <= 0)
                return;
            if (_currentInfo.InvoiceType.IsNullOrEmpty())
                _currentInfo.InvoiceType = recentInfo.InvoiceType;
            if (_currentInfo.TaxRate.IsNullOrEmpty())
                _currentInfo.TaxRate = recentInfo.TaxRate;
            if (_currentInfo.Remarks.IsNullOrEmpty())
                _currentInfo.Remarks = recentInfo.Remarks;
        }
        public override void Validate(RoutedEventArgs e)
        {
            // Raised before base validation so validators bound to it see the current line state.
            NotifyOfPropertyChange(()=> IsValidatorEnabled);
            base.Validate(e);
        }

        /// <summary>
        /// Backing field for PurchaseOrderAddButtonIsEnabled.
        /// </summary>
        private bool _purchaseOrderAddButtonIsEnabled;
        /// <summary>
        /// Runs when the supplier changes. Lines chosen for the previous supplier are dropped and
        /// replaced by a placeholder, and the total is reset to zero.
        /// </summary>
        public void ButtonIsEnabledWtihSupplier(object sender)
        {
            if (CurrentInfo.BillInfoOfInvoices != null)
            {
                CurrentInfo.BillInfoOfInvoices.Clear();
                CurrentInfo.BillInfoOfInvoices.Add(BillRecordInfoOfInvoice.New());
                CurrentInfo.PaymentAggregateAmount = new decimal(0);


            }
            var autoComboBox = sender as GridAutoCompleteBox;
            if (autoComboBox == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(autoComboBox.Text))
            {
                // Writes the backing field directly, then raises a single notice below.
                _purchaseOrderAddButtonIsEnabled = false;
            }
            else
            {
                _purchaseOrderAddButtonIsEnabled = true;
            }

            NotifyOfPropertyChange(()=> PurchaseOrderAddButtonIsEnabled);
            NotifyOfPropertyChange(()=> IsSupplierNameNull);

            // Runs after the supplier change so defaults come from the newly chosen supplier.
            LoadRecentTaxRate();
        }

        /// <summary>
        /// Guard for fields that need a supplier first. Without a supplier it warns and attaches
        /// the text-changed handler.
        /// </summary>
        public void ValidateNameNull(object sender)
        {
            var loginDomainTextBox = sender as TextBoxEx;
            if (loginDomainTextBox == null)
            {
                return;
            }

            if (CurrentInfo.SupplierName.IsNullOrEmpty())
            {
                MessageDialogView.ShowDialog(this.SelfView, "请先选择开票方！", MessageDialogButton.OK, MessageDialogImage.Warning);
                // While no supplier is chosen, the text-changed handler empties anything typed
                // into the box; once a supplier is set the handler is detached. It is attached at
                // most once, even if this is called repeatedly.
                loginDomainTextBox.TextChanged -= ValidateNameNull;
                loginDomainTextBox.TextChanged += ValidateNameNull;
                return;
            }

            // A supplier is present, so any earlier text-changed guard is removed.
            loginDomainTextBox.TextChanged -= ValidateNameNull;

        }

        public void TextChange()
        {
            if (IsEdit)
                return;
            // A null Amount counts as 0. For example, with Amount 120 and a line total of 100,
            // IsEdit becomes true; with both at 100 it stays false. Once true, it is not reset
            // here.
            if ((CurrentInfo.Amount ?? 0) != CurrentInfo.PaymentAggregateAmount)
            {
                IsEdit = true;
            }
        }

        /// <summary>
        /// Text-changed handler attached by ValidateNameNull(object). It empties whatever is typed
        /// while no supplier is chosen.
        /// </summary>
        public void ValidateNameNull(object sender, EventArgs e)
        {
            var loginDomainTextBox = sender as TextBoxEx;
            if (loginDomainTextBox == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(loginDomainTextBox.Text)) 
                loginDomainTextBox.Text = string.Empty;
        }

       
        //从发票列表中删除采购订单列表中的数据
        public void RemoveInfo(object source)
        {
            if (source is BillRecordInfoOfInvoice )
            {
                // Removing the last line adds a placeholder so the grid keeps a row.
                _currentInfo.BillInfoOfInvoices.Remove(source as BillRecordInfoOfInvoice);
                if (_currentInfo.BillInfoOfInvoices.Count == 0)
                {
                    _currentInfo.BillInfoOfInvoices.Add(BillRecordInfoOfInvoice.New());
                }

                //主动刷新此属性的依赖属性

                NotifyOfPropertyChange("IsValidatorEnabled");
                // Recalculates the totals only if HasChanged is already set, which the collection
                // handler sets on this removal.
                SumInvoiceAmount();
            }
        }

        /// <summary>
        /// After a new invoice is saved, selects the "AllInvoiceManager" filter in the list
        /// manager.
        /// </summary>
        protected override void SelectedManagerWhenNewSaved()
        {
            if (this.DetailViewModelMode == DetailViewModelMode.New)
            {
                // The call goes through dynamic, so the method is found at run time on whatever
                // ListManagerViewModel holds.
                dynamic v = ContainerViewModel.ListManagerViewModel;
                v.FilterSelectedItemChanged(new RoutedPropertyChangedEventArgs<object>(null, "AllInvoiceManager"));
            }
        }

        /// <summary>
        /// Callback from the reminder dialog. It stores the "don't remind" choice in the
        /// application settings so later saves skip the prompt.
        /// </summary>
        private void SaveSetting(bool nowarnagain)
        {
            var setting = AppSetting.LoadData();
            setting.InvoiceNotWarnAgain = nowarnagain;
            setting.SaveData();
        }

        protected override void InitDropdownListData()
        {
            if (!string.IsNullOrEmpty(CurrentInfo.InvoiceType))//编辑时下拉数据中增加当前记录值
            {
                // When editing, the dropdown starts with just the record's current type so that
                // value can be shown.
                InvoiceTypeParams = new List<CommonParam>() { new CommonParam { ParamName =CurrentInfo.InvoiceType } };
            }
        }

        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
            if (param == null) return;
            switch (paramType)
            {
                case CommonParamType.InvoiceType:
                    // Adds the new parameter to the list and selects it. Other parameter types are
                    // ignored.
                    InvoiceTypeParams.Add(param);
                    _currentInfo.InvoiceType = param.ParamName;
                    break;
            }
        }



        /// <summary>
        /// The bill has no product lines, so there is no new line to make.
        /// </summary>
        protected override ProdInfoOfBill NewProdInfo
        {
            get { return null; }
        }

        /// <summary>
        /// Left empty; the total here comes from the order lines through SumAmount and
        /// SumInvoiceAmount.
        /// </summary>
        protected override void SumAggregateAmount()
        {
        }

        /// <summary>
        /// Builds an invoice line from a chosen purchase order.
        /// </summary>
        private BillRecordInfoOfInvoice ConvertBIllRecord(PurchaseOrderBillInfo orderBillInfo)
        {
            BillRecordInfoOfInvoice invoice = BillRecordInfoOfInvoice.Copy(orderBillInfo);
            invoice.CurrentAmount = new decimal(0);
            // CurrentAmount becomes the sum of PaymentAmount over every stored invoice record with
            // this BillNo, which is the amount already invoiced against the order. For example,
            // records of 300 and 200 give 500; a null BillNo matches nothing and gives 0.
            invoice.CurrentAmount = InvoiceService.GetBillRecordInfoOfInvoices().Where(item => invoice.BillNo!=null && item.BillNo == invoice.BillNo).Sum(t => t.PaymentAmount).Value;
            // Math.Round with two places uses the default to-even rounding, so 12.345 becomes
            // 12.34. If the service's first copied record has a DiffrenceAmount, that value
            // replaces this one below.
            invoice.DiffrenceAmount = Math.Round(invoice.DiffrenceAmount ?? 0, 2);

            var orderRecord = InvoiceService.CopyOrderRecond(CurrentInfo, orderBillInfo).FirstOrDefault();

            if (orderRecord != null)
            {
                if (orderRecord.DiffrenceAmount.HasValue)
                {


                    invoice.DiffrenceAmount = orderRecord.DiffrenceAmount;
                }
            }

            return invoice;
        }

        /// <summary>
        /// Status test handed to the selection lists. Anything that is not a purchase order gives
        /// false.
        /// </summary>
        private bool InvoiceStatus(object info)
        {
            var purchaseOrderInfo = info as PurchaseOrderBillInfo;
            if (purchaseOrderInfo == null) return false;
            return InvoiceService.GetInvoiceStatus(purchaseOrderInfo.BillNo);
        }


        /// <summary>
        /// Replaces one line, source, with a single purchase order the user picks. It requires a
        /// supplier first.
        /// </summary>
        public void CopyFromSuperiorBill(BillRecordInfoOfInvoice source)
        {

            #region 该功能启用操作按钮启用相同的采购订单视图管理器

            if (source == null) return;

            if (string.IsNullOrEmpty(_currentInfo.SupplierName))
            {
                MessageDialogView.ShowDialog(this.SelfView, "请先选择开票方！", MessageDialogButton.OK, MessageDialogImage.Warning);
                return;
            }

            var viewModel = ClassFactory.GetInstance<IPurchaseOrderBillInvoiceSelectionListManagerViewModel>();
            // Candidates come from the cached purchase orders, or are loaded when the cache is
            // null. They are limited to the current supplier and to bill numbers not already
            // linked, and are sorted by BillNo as text, descending.
            viewModel.InitInfoCollectionView(() => (ListDataFactory.GetInstance().PurchaseOrders ?? ListDataFactory.GetInstance().OtherModelLoadPOInfos())
                .Where(item => item.SupplierName == CurrentInfo.SupplierName)
                .Where(item => !CurrentInfo.BillInfoOfInvoices.Select(tt => tt.BillNo).Contains(item.BillNo))
                .OrderByDescending(item => item.BillNo)
                .ToObservableCollection(), InvoiceStatus, orderBillInfo =>
            {
                // The picker is closed before the result is checked, so cancelling also closes it.
                CloseChildView();
                if (orderBillInfo == null)
                {
                    return;
                }

                var item = orderBillInfo as PurchaseOrderBillInfo;
                if (item == null) return;//为什么会执行到这里呢？实际不会出问题的

                BillRecordInfoOfInvoice temp = ConvertBIllRecord(item);

                // The new line takes source's position. If source is no longer in the list, it is
                // appended instead.
                int index = CurrentInfo.BillInfoOfInvoices.IndexOf(source);
                CurrentInfo.BillInfoOfInvoices.Remove(source);
                if (index == -1)
                {
                    CurrentInfo.BillInfoOfInvoices.Add(temp);
                }
                else
                {
                    CurrentInfo.BillInfoOfInvoices.Insert(index, temp);
                }



                NotifyOfPropertyChange("IsValidatorEnabled");
                NotifyOfPropertyChange(() => CurrentInfo);
                NotifyOfPropertyChange(() => CurrentInfo.BillInfoOfInvoices);

            });
            ActivateItem(viewModel);
            // The picker window is opened only after it has been activated as the child view.
            _childView.WindowState = ChildViewState.Open;

            #endregion
        }
    
    //批量选择采购订单号到发票环节
        public override void CopyFromSuperiorBill()
        {

            #region 该功能启用操作按钮启用相同的采购订单视图管理器

            var viewModel = ClassFactory.GetInstance<IPurchaseOrderBillInvoiceMultiSelectionListManagerViewModel>();
            viewModel.InitInfoCollectionView(() => (ListDataFactory.GetInstance().PurchaseOrders ?? ListDataFactory.GetInstance().OtherModelLoadPOInfos())
                .Where(item => item.SupplierName == CurrentInfo.SupplierName)
                .Where(item => !CurrentInfo.BillInfoOfInvoices.Select(tt => tt.BillNo).Contains(item.BillNo))
                .OrderByDescending(item => item.BillNo)
                .ToObservableCollection(), InvoiceStatus, orderBillInfo =>
            {
                CloseChildView();
                if (orderBillInfo == null)
                {
                    return;
                }

                var items = orderBillInfo as IList<PurchaseOrderBillInfo>;
                if (items == null || !items.Any()) return;//为什么会执行到这里呢？实际不会出问题的
                foreach (var item in items)
                {

                    BillRecordInfoOfInvoice temp = ConvertBIllRecord(item);

                    // The placeholder is removed before the first real line goes in. After that
                    // the condition fails, so later picks are appended.
                    if (CurrentInfo.BillInfoOfInvoices != null && CurrentInfo.BillInfoOfInvoices.Count == 1 && (CurrentInfo.BillInfoOfInvoices[0].BillNo.IsNullOrEmpty()))
                    {
                        CurrentInfo.BillInfoOfInvoices.Clear();
                    }

                    if (CurrentInfo.BillInfoOfInvoices == null)
                        CurrentInfo.BillInfoOfInvoices = new ObservableCollection<BillRecordInfoOfInvoice>();
                    CurrentInfo.BillInfoOfInvoices.Add(temp);

                    NotifyOfPropertyChange(() => CurrentInfo);
                    NotifyOfPropertyChange(() => CurrentInfo.BillInfoOfInvoices);
                }

                NotifyOfPropertyChange("IsValidatorEnabled");

            });
            ActivateItem(viewModel);
            _childView.WindowState = ChildViewState.Open;

            #endregion
        }

        public void SumInvoiceAmount()
        {
            // Nothing is recalculated until the record has been marked changed.
            if (!HasChanged)
            {
                return;
            }
            // Rounds half away from zero, so a total of 10.005 becomes 10.01. Amount follows the
            // total unless the user has edited it (IsEdit).
            CurrentInfo.PaymentAggregateAmount = Math.Round(_currentInfo.BillInfoOfInvoices.Sum(item => item.PaymentAmount).Value,2,MidpointRounding.AwayFromZero);

            if (!IsEdit)
            {
                CurrentInfo.Amount = Math.Round(CurrentInfo.PaymentAggregateAmount,2, MidpointRounding.AwayFromZero);
            }
        }


        protected void SumAmount()
        {
            // Unlike SumInvoiceAmount, this always runs and never touches Amount.
            this.CurrentInfo.PaymentAggregateAmount = Math.Round(_currentInfo.BillInfoOfInvoices.Sum(item => item.PaymentAmount).Value, 2, MidpointRounding.AwayFromZero);
        }


        //此方法用作临时批量生成发票
        public void BatchInvoiceFromPurchaseOrderBill()
        {
            // For each purchase order returned, loads it as the copy source in New mode and builds
            // an invoice through LoadNewInfo. It then fills random payment amounts and a random
            // invoice number and persists through the same steps as Save, without attachments,
            // list refresh or navigation.
            IPurchaseOrderService service = ClassFactory.GetInstance<IPurchaseOrderService>();
            List<PurchaseOrderBillInfo> bizlst = ClassFactory.GetInstance<IPurchaseOrderService>().GetPurchaseOrderBillInfos(false, 0, 1000);
            foreach (var purchaseOrderInfo in bizlst)
            {
                this._anotherInfo = service.GetMirror(purchaseOrderInfo, true);
                DetailViewModelMode = DetailViewModelMode.New;
                LoadNewInfo();
                foreach (var t in CurrentInfo.BillInfoOfInvoices)
                {
                    t.PaymentAmount = new Random().Next(10, 1000);
                }
                SumAmount();


                #region 二开定制内容

                CurrentInfo.InvoiceNo = new Random().Next(10, 100000).ToString();
                CurrentInfo.Amount = CurrentInfo.PaymentAggregateAmount;
                if (!string.IsNullOrEmpty(_currentInfo.InvoiceNo))//发票编号为空就不检验
                {
                    IsSameNoInNormal = InvoiceService.IsSameNoInNormal(_currentInfo);
                }

                if (_currentInfo.BillInfoOfInvoices == null || (_currentInfo.BillInfoOfInvoices != null && (_currentInfo.BillInfoOfInvoices.Count == 1) && _currentInfo.BillInfoOfInvoices[0].BillNo.IsNullOrEmpty()))
                {
                    if (!AppSetting.LoadData().InvoiceNotWarnAgain)
                    {
                        if (MessageDialogResult.Cancel ==
                           MessageDialogView.ShowMemoryDialog(this.SelfView, "填写订单信息后，可追踪订单的已到/未到发票情况，确认不填写吗？", "不再提醒", SaveSetting))
                            return;
                    }
                    //如果没有对应的订单记录就清空
                    if (_currentInfo.BillInfoOfInvoices != null)
                    {
                        this._currentInfo.BillInfoOfInvoices.Clear();
                    }
                }

                #endregion

                base.Save();

                //保存历史记录中的属性 有选择列表选项的
                if (!string.IsNullOrEmpty(CurrentInfo.InvoiceType))
                {
                    SaveCommonParam(CurrentInfo.InvoiceType, CommonParamType.InvoiceType);
                }

                InvoiceService.Save(CurrentInfo);
            }
            MessageDialogView.ShowSuccess(this.SelfView, "批量从采购订单生成发票成功！");

        }

        /// <summary>
        /// Copies the selected supplier's fields into the invoice, then loads that supplier's last
        /// invoice details, contacts and defaults.
        /// </summary>
        public override void ReplaceSupInfo(object sender, SelectionCompletedEventArgs e)
        {
            var autoComboBox = sender as OriginAutoCompleteBox;
            if (autoComboBox == null)
                return;

            var supInfo = e.SelectedItem as SupplierInfo;

            if (supInfo == null)
                return;
            _currentInfo.SupplierInfo = supInfo;
            _currentInfo.SupplierName = supInfo.SupplierName;
            _currentInfo.BankAccount = supInfo.BankAccount;
            _currentInfo.OpeningBank = supInfo.OpeningBank;
            _currentInfo.FK_SUPPLIER_NO = supInfo.SupplierNo;
            _currentInfo.SupplierCustomNo = supInfo.SupplierCustomNo;

            #region 加载上一次供应商的发票历史信息
            LoadLastestInfo(supInfo.SupplierName);
            var contacterService = ClassFactory.GetInstance<ISupplierInfoService>();
            ContactersDataSource = new ObservableCollection<ContacterInfo>(contacterService.getMainContacterInfos(_currentInfo.SupplierInfo.Id, true));

            // Prefers the main contact, otherwise the first contact whose name differs from the
            // excluded literal. tempContacter is null when neither exists.
            ContacterInfo tempContacter = ContactersDataSource.FirstOrDefault(c => c.IsMain) ??
                         ContactersDataSource.FirstOrDefault(x => x.ContacterName != "无");

            ContactersSelected = tempContacter;
            #region 为缺省的属性加载默认值

            // Supplier defaults are applied first, then properties from the chosen contact.
            LoadSupplierDefault(supInfo);
            LoadContacterProperties(tempContacter);
            #endregion

            #endregion
        }
    }
}
