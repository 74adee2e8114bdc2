/*
 * Edits one contract bill. It loads a new, copied or stored contract, keeps a list of the products
 * on it, checks it on save, and then passes the result to the contract list and a read-only
 * screen. Save sets two flags that can block it: a custom number already in use, and a date
 * overlap with another contract from the same supplier that shares a product. OnActivate clears
 * those flags when the matching fields change. After a save, the contracted marks on the supplier
 * and products involved are worked out again from the cached contract list. SelectedProds holds
 * the catalogue product for each bill line, so the selection, removal and autocomplete code can
 * keep a product from being picked twice. BatchAddContract builds and saves one random contract
 * for each cached supplier, following the same save steps.
 */
using Quabevo.Core.Common;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Common;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Contract;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.Container;
using Caliburn.Micro;
using System.Windows;
using Quabevo.Core.Infrastructure.Extensions;
using System.Linq.Expressions;

namespace Quabevo.View.Contract.ViewModels
{
    /// <summary>
    /// Contract detail screen built on the generic bill-with-products view model. ContractInfo is
    /// the bill and ProdInfoOfContract is its line type.
    /// </summary>
    public class ContractDetailViewModel : BillDetailViewModelWithProd<ContractInfo, ProdInfoOfContract>, IContractDetailViewModel
    {
        /// <summary>
        /// Holds the same instance the constructor gives to CurBillService, typed so contract-only
        /// calls can be made.
        /// </summary>
        protected IContractService contractService;
        protected IProdInfoService prodInfoService;

        /// <summary>
        /// Set when the service reports the custom number is already in use. Only a CustomNo edit
        /// clears it.
        /// </summary>
        private bool _isSameNoInNormal;
        /// <summary>
        /// Set by the overlap test in Save or AddContract. A date edit clears it, and Save also
        /// resets it before each test.
        /// </summary>
        private bool _isTimeOverlap;
        /// <summary>
        /// Catalogue products matching the bill's lines. Kept in step with the lines so
        /// autocomplete can leave them out.
        /// </summary>
        private ObservableCollection<ProdInfo> _selectedProds;

        public ContractDetailViewModel(IContractService _contractService,
                                IProdInfoService _prodInfoService,
                                ICommonParamService _commonParamService)
        {
            // CurBillService and contractService are the same object, so the base class and this
            // class use one service.
            this.CurBillService = _contractService;
            this.prodInfoService = _prodInfoService;
            this.contractService = _contractService;
            this.CommonParamService = _commonParamService;
            // Display names for the new, modify and read-only modes, stored in fields the base
            // class declares.
            this._newDiaplayName = "新建合约";
            this._modifyDiaplayName = "修改合约";
            this._readDiaplayName = "查看合约详情";
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                // Resolved from the container on every read. Nothing is cached here.
                return ClassFactory.GetInstance<IContainerContractManagerViewModel>();
            }
        }

        public override void Save()
        {

            // The whole fetched list is filtered in memory below to find contracts that could
            // clash with this one.
            List<ContractInfo> contracts = contractService.GetContracts(false, 0, 1000);
            // The duplicate check runs only when a custom number was entered. It can set the flag
            // but never clears it; clearing is left to the CustomNo handler in OnActivate.
            if (!string.IsNullOrEmpty(_currentInfo.CustomNo) && contractService.CheckIsSameCustomNoInNormal(_currentInfo))
            {
                IsSameNoInNormal = true;
            }
            // Keeps contracts that are a different bill, have the same supplier, and share at
            // least one product number. For example, a stored "P1,P2" against lines P2 and P3
            // intersects on P2, so it is kept.
            contracts = contracts.Where(info => info.BillNo != CurrentInfo.BillNo && info.SupplierInfo.SupplierNo == CurrentInfo.SupplierInfo.SupplierNo && (info as ContractInfo).ProdNos.Split(',').Intersect(CurrentInfo.UIProdInfos.Select(uiinfo => uiinfo.ProdNo)).Any()).ToList();
            // Two periods overlap unless one ends before the other starts. Both ends are
            // inclusive, so a contract ending on the 10th overlaps one starting on the 10th.
            // The overlap is worked out again on each save, so a changed supplier or product
            // list clears it as well.
            IsTimeOverlap = false;
            if (contracts.Any(contract => (!(contract.ContractEndDate < CurrentInfo.ContractStartDate) && !(contract.ContractStartDate > CurrentInfo.ContractEndDate))))
            {
                IsTimeOverlap = true;
            }

            // HasError is checked after both flags are set, so the screen shows duplicate and
            // overlap marks even when another error stops the save.
            if (HasError)
            {
                return;
            }
            // The duplicate flag stays set until the user edits CustomNo (see OnActivate), and the
            // overlap flag holds while the overlap does, so pressing save again without changes
            // keeps failing.
            if (_isSameNoInNormal || _isTimeOverlap)
            {
                // The argument is a resource key for the warning text, not the text itself.
                MessageDialogView.ShowWarning(SelfView, "Validation_InfoIsWrong");
                return;
            }

            // Attachments are saved first. If that fails, nothing else is written.
            if (!this.SaveAttachment(UrlHelper.DocumentPath))
            {
                return;
            }

            // The on-screen lines are kept aside across base.Save and then assigned to ProdInfos,
            // so the saved contract carries exactly the lines the user sees.
            var temp = _currentInfo.UIProdInfos;

            base.Save();
            _currentInfo.ProdInfos = temp;

            foreach (var prodInfo in _currentInfo.UIProdInfos)
            {
                // Each line's unit is stored as a reusable common parameter, like the three
                // contract-level fields below.
                this.SaveCommonParam(prodInfo.Unit, CommonParamType.UnitParam);
            }

            this.SaveCommonParam(_currentInfo.DeliveryMode, CommonParamType.DeliveryMode);
            this.SaveCommonParam(_currentInfo.PaymentMode, CommonParamType.PaymentMode);
            this.SaveCommonParam(_currentInfo.PaymentConvention, CommonParamType.PaymentConvention);

            // Links the supplier to every product number on the bill.
            prodInfoService.AddRelation(this.CurrentInfo.SupplierInfo, _currentInfo.UIProdInfos.Select(tr => tr.ProdNo).ToList());
            // The flat supplier number and name are copied from the chosen SupplierInfo so they
            // match it before contractService.Save runs.
            this.CurrentInfo.SupplierNo = this.CurrentInfo.SupplierInfo.SupplierNo;
            this.CurrentInfo.SupplierName = this.CurrentInfo.SupplierInfo.SupplierName;

            // ProdNos is rebuilt from the lines on screen, so a line removed in a modify no longer
            // counts as contracted.
            _currentInfo.ProdNos = string.Empty;
            foreach (var prodInfoOfContract in this.CurrentInfo.UIProdInfos)
            {
                if (!string.IsNullOrEmpty(_currentInfo.ProdNos))
                {
                    // Builds a comma-joined list. For lines P1, P2 and P3 the result is
                    // "P1,P2,P3", with no trailing comma.
                    _currentInfo.ProdNos += "," + prodInfoOfContract.ProdNo;
                }
                else
                {
                    _currentInfo.ProdNos = prodInfoOfContract.ProdNo;
                }
            }

            ContractInfo mirrorInfo = null;
            if (DetailViewModelMode == DetailViewModelMode.Modify)
            {
                // Fetched before contractService.Save and passed to RefreshContract afterwards, so
                // the supplier and products it names have their marks worked out again, as well as
                // the current ones.
                mirrorInfo = contractService.GetMirror(_currentInfo, true);
            }
            contractService.Save(_currentInfo);
            if (DetailViewModelMode == DetailViewModelMode.New)
            {
                var listViewModel = ClassFactory.GetInstance<IContractListManagerViewModel>();
                listViewModel.AddInfo(_currentInfo);
            }
            if (DetailViewModelMode == DetailViewModelMode.Modify)
            {
                var listViewModel = ClassFactory.GetInstance<IContractListManagerViewModel>();
                // _anotherInfo is the entry the list already shows. It is removed, and the edited
                // contract is added in its place.
                listViewModel.RemoveInfo(_anotherInfo);
                listViewModel.AddInfo(_currentInfo);
            }
            if (DetailViewModelMode == DetailViewModelMode.Modify)
            {
                RefreshContract(mirrorInfo);
            }
            // Runs after the list update, so the cached contract list it reads should include this
            // contract.
            RefreshContract(_currentInfo);


            // Closes this editor and opens the read-only view of the saved contract.
            NavigateReadView();
        }

        protected override void OnInitialize()
        {
            // Created only when unset, so a collection assigned earlier is kept. InitSelectedProds
            // and the other product methods assume it is not null.
            if (SelectedProds == null)
            {
                SelectedProds = new ObservableCollection<ProdInfo>();
            }
            base.OnInitialize();
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // The view model is passed as the owner of the subscription. A CustomNo edit clears
            // the duplicate flag, and either date edit clears the overlap flag, so the warning
            // goes away as soon as the user starts correcting it.
            this._currentInfo.SubscribeNotify((s, e) =>
            {
                switch (e.PropertyName)
                {
                    case "CustomNo":
                        this.IsSameNoInNormal = false;
                        break;
                    case "ContractEndDate":
                    case "ContractStartDate":
                        this.IsTimeOverlap = false;
                        break;
                }

            }, this);
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // If the contract has no line collection, no change tracking is attached.
            if (this._currentInfo.UIProdInfos != null)
            {
                // A property change on any line present when the view loads sets HasChanged. Once
                // it is true, later events return at once.
                this._currentInfo.UIProdInfos.Foreach(
                    item =>
                    item.SubscribeNotify(
                        (sender, e) =>
                        {
                            if (this.HasChanged)
                            {
                                return;
                            }

                            this.HasChanged = true;
                        }, this));
                // Adding or removing a line also counts as a change, through the collection
                // notification.
                this._currentInfo.UIProdInfos.SubscribeCollectionNotify(
                    (sender, e) =>
                    {
                        if (this.HasChanged)
                        {
                            return;
                        }

                        this.HasChanged = true;
                    }, this);
            }
        }

        /// <summary>
        /// 载入新建界面ViewModel
        /// </summary>
        public override void LoadNewInfo()
        {
            // With no source contract, a fresh contract gets one empty line to edit. With a
            // source, the copy keeps its lines, and SelectedProds is filled from them.
            if (this._anotherInfo == null)
            {
                this.CurrentInfo = ContractInfo.New();
                this._currentInfo.AddProdInfo(ProdInfoOfContract.New());
            }
            else
            {
                this.CurrentInfo = ContractInfo.Copy(this._anotherInfo as ContractInfo);
                InitSelectedProds();
            }
            long systemMaxCount = contractService.GetMaxCount();
            // The bill number is "HY-", then today's date as yyyyMMdd, then a serial that
            // GenerateSerialNo builds from the service's maximum count, with 4 and the current
            // time as its other arguments.
            this.CurrentInfo.BillNo = String.Format("HY-{0}-{1}", System.DateTime.Now.ToString("yyyyMMdd"), this.GenerateSerialNo(systemMaxCount, 4, System.DateTime.Now));
            // The base load runs only after CurrentInfo and BillNo are in place.
            base.LoadNewInfo();
        }

        protected override void LoadLastestInfo(string supplierName)
        {
            // Fills only the fields that are still empty from the supplier's latest contract, so
            // values the user typed are kept. A null result changes nothing.
            ContractInfo info = contractService.GetLatestContract(supplierName);
            if (info != null)
            {
                if (CurrentInfo.PaymentConvention.IsNullOrEmpty())
                    CurrentInfo.PaymentConvention = info.PaymentConvention;
                if (CurrentInfo.PaymentMode.IsNullOrEmpty())
                    CurrentInfo.PaymentMode = info.PaymentMode;
                if (CurrentInfo.DeliveryMode.IsNullOrEmpty())
                    CurrentInfo.DeliveryMode = info.DeliveryMode;
                if (CurrentInfo.Remarks.IsNullOrEmpty())
                    CurrentInfo.Remarks = info.Remarks;
            }
        }

        /// <summary>
        /// 载入修改界面ViewModel
        /// </summary>
        public override void LoadModifyInfo()
        {
            // The base call sets the mode. IsReadOnly is then announced again so bindings pick up
            // the mode it leaves.
            base.LoadModifyInfo();
            this.NotifyOfPropertyChange(()=>IsReadOnly);
            if (DetailViewModelMode == DetailViewModelMode.ReadOnly)
            {
                // In read-only mode both the product and supplier editors are locked. In other
                // modes the flags keep their current value, which starts as true.
                CanEditProd = false;
                CanEditSupplier = false;
            }
            InitSelectedProds();
        }

        private bool _canEditProd = true;
        public bool CanEditProd
        {
            get
            {
                return _canEditProd;
            }
            set
            {
                _canEditProd = value;
                NotifyOfPropertyChange(()=>CanEditProd);
            }
        }

        private bool _canEditSupplier = true;
        public bool CanEditSupplier
        {
            get
            {
                return _canEditSupplier;
            }
            set
            {
                _canEditSupplier = value;
                NotifyOfPropertyChange(() => CanEditSupplier);
            }
        }


        /// <summary>
        /// Works out IsContracted again from the cached contract list. A product counts as
        /// contracted if any valid contract lists its number. A supplier counts if any valid
        /// contract has its number in FK_SUPPLIER_NO. A null list or supplier is skipped.
        /// </summary>
        protected void RefreshContractStatus(IEnumerable<ProdInfo> list, SupplierInfo supplierInfo)
        {
            #region 合约状态刷新
            List<ContractInfo> allContracts = ListDataFactory.GetInstance().OtherModelLoadContractInfos();

            if (list != null)
            {
                foreach (ProdInfo prodInfo in list)
                {
                    // ProdNos is a comma-joined list, so it is split before the product number is
                    // looked up ("12" is not inside "123").
                    prodInfo.IsContracted = allContracts.Any(info => ((ContractInfo)info).ProdNos.Split(',').Contains(prodInfo.ProdNo) && info.IsValid);

                }
            }
            if (supplierInfo != null)
            {
                supplierInfo.IsContracted = allContracts.Any(info => ((ContractInfo)info).FK_SUPPLIER_NO == supplierInfo.SupplierNo && info.IsValid);
            }
            #endregion
        }

        /// <summary>
        /// The parameter hides the field of the same name, so this refreshes whichever contract is
        /// passed, including the mirror from Save.
        /// </summary>
        private void RefreshContract(ContractInfo _currentInfo)
        {
            // The supplier is looked up in the cached supplier list. If it is not found, the
            // result is null and RefreshContractStatus skips the supplier.
            SupplierInfo supplierInfo = ListDataFactory.GetInstance().OtherModelLoadSupplierInfos().FirstOrDefault(tr => tr.SupplierNo == _currentInfo.SupplierInfo.SupplierNo);
            // A substring test picks the products to refresh, so products whose numbers appear
            // inside others are refreshed too (their marks are worked out above).
            IEnumerable<ProdInfo> list = ListDataFactory.GetInstance().UILoadpros(LoadType.OtherModule).Where(tr => (_currentInfo.ProdNos.Contains(tr.ProdNo)));
            this.RefreshContractStatus(list, supplierInfo);
        }

        private void NavigateReadView()
        {
            // The editor closes before the read view opens. If the container is no longer active,
            // nothing further is shown.
            this.SelectedManagerWhenNewSaved();
            this.TryClose();
            if (!ContainerViewModel.IsActive)
            {
                return;
            }
            IReadContractDetailViewModel viewModel = ClassFactory.GetInstance<IReadContractDetailViewModel>();
            viewModel.InitRead(this._currentInfo);
            viewModel.IsNotBackPrev = this.IsNotBackPrev;
            this.ContainerViewModel.ShowScreenInMe(viewModel);
            // The success message key depends on the mode the save ran in: new or modify.
            string message = LanguageReader.GetValue(this.DetailViewModelMode == DetailViewModelMode.New ? "Message_NewSuccessfully" : "Message_ModifySuccessfully");
            viewModel.ShowSuccess(message);
        }

        /// <summary>
        /// 查看供应商
        /// </summary>
        public void ReadSupplier()
        {
            // Does nothing when no supplier is chosen. Otherwise it loads the supplier again by
            // FK_SUPPLIER_NO, replacing the contract's SupplierInfo, adds its main contacts and
            // opens it read-only.
            if (this.CurrentInfo.SupplierInfo == null)
            {
                return;
            }
            ISupplierInfoService supplierInfoService = ClassFactory.GetInstance<ISupplierInfoService>();

            CurrentInfo.SupplierInfo = supplierInfoService.GetSupplierBySupplierNo(CurrentInfo.FK_SUPPLIER_NO);
            CurrentInfo.SupplierInfo.ContacterInfos = supplierInfoService.getMainContacterInfos(CurrentInfo.SupplierInfo.Id).ToList();
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.ReadOnly, CurrentInfo.SupplierInfo,null);

        }

        protected override void InitDropdownListData()
        {
            // Each dropdown is seeded with just the current value, so a stored entry still shows.
            // Empty values leave their list as it is.
            if (!string.IsNullOrEmpty(CurrentInfo.PaymentMode))
            {
                this.PaymentModeParams = new List<CommonParam>() { new CommonParam() { ParamName = CurrentInfo.PaymentMode } };
            }
            if (!string.IsNullOrEmpty(CurrentInfo.PaymentConvention))
            {
                this.PaymentConventionParams = new List<CommonParam>() { new CommonParam() { ParamName = CurrentInfo.PaymentConvention } };
            }
            if (!string.IsNullOrEmpty(CurrentInfo.DeliveryMode))
            {
                this.DeliveryModeParams = new List<CommonParam>() { new CommonParam() { ParamName = CurrentInfo.DeliveryMode } };
            }
        }

        /// <summary>
        /// A null parameter is ignored. Otherwise the parameter is added to the matching list and
        /// chosen on the contract. Other types, such as the unit parameter, are ignored.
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
                    {
                        this.DeliveryModeParams.Add(param);
                        _currentInfo.DeliveryMode = param.ParamName;
                        break;
                    }
                case CommonParamType.PaymentMode:
                    {
                        this.PaymentModeParams.Add(param);
                        _currentInfo.PaymentMode = param.ParamName;
                        break;
                    }
                case CommonParamType.PaymentConvention:
                    {
                        this.PaymentConventionParams.Add(param);
                        _currentInfo.PaymentConvention = param.ParamName;
                        break;
                    }
            }
        }

        public bool IsTimeOverlap
        {
            get
            {
                return _isTimeOverlap;
            }
            set
            {
                _isTimeOverlap = value;
                this.NotifyOfPropertyChange(() => IsTimeOverlap);
            }
        }



        #region 批量添加id和关联类

        /// <summary>
        /// Gives the base class a new contract line each time a line is added.
        /// </summary>
        protected override ProdInfoOfBill NewProdInfo
        {
            get
            {
                return ProdInfoOfContract.New();
            }
        }

        /// <summary>
        /// Builds one generated contract per cached supplier, in list order. It stops at the first
        /// one that fails, for example when there are fewer than 25 products or a duplicate or
        /// overlap is found.
        /// </summary>
        public void BatchAddContract()
        {
            List<SupplierInfo> supplierList = ListDataFactory.GetInstance().OtherModelLoadSupplierInfos();
            foreach (SupplierInfo supplierInfo in supplierList)
            {
                if (!AddContract(supplierInfo))
                    break;
            }
        }

        /// <summary>
        /// Builds and saves a random contract for one supplier. It returns false when no product
        /// can be drawn, a flag blocks it, or attachments fail, and true once contractService.Save
        /// has run.
        /// </summary>
        private bool AddContract(SupplierInfo supplierInfo)
        {
            this.CurrentInfo = ContractInfo.New();
            long systemMaxCount = contractService.GetMaxCount();
            this.CurrentInfo.BillNo = String.Format("HY-{0}-{1}", System.DateTime.Now.ToString("yyyyMMdd"), this.GenerateSerialNo(systemMaxCount, 4, System.DateTime.Now));
            // A freshly created contract is expected to have no company details yet, so they are
            // copied from the stored OurInfo when one exists.
            if (CurrentInfo.OurName.IsNullOrEmpty())
            {
                OurInfo ourInfo = ClassFactory.GetInstance<IOurInfoService>().GetOurInfo();
                if (ourInfo != null)
                    CurrentInfo.Copy(ourInfo);
            }

            IList<ProdInfo> prodList = new List<ProdInfo>(25);
            int count = 0;
            // Random.Next(15, 25) gives 15 to 24 products, because the upper bound is excluded.
            int maxRange = new Random().Next(15, 25);
            // The count goes up only for products not drawn before, so a repeat draw just tries
            // again. A null draw ends the whole call.
            for (; count < maxRange; )
            {
                ProdInfo prod = GetRandomProd();
                if (prod == null)
                    return false;
                if (!prodList.Contains(prod))
                {
                    ProdInfoOfContract prodInfoOfContract = ProdInfoOfContract.Copy(prod);
                    prodInfoOfContract.UnitPrice = prodInfoOfContract.OriginalPrice;
                    CurrentInfo.AddProdInfo(prodInfoOfContract);
                    prodList.Add(prod);
                    count++;
                }
            }
            CurrentInfo.SupplierInfo = supplierInfo;
            CurrentInfo.SupplierName = supplierInfo.SupplierName;
            var contacter = ClassFactory.GetInstance<Quabevo.Data.Service.SupplierInfoService>().getMainContacterInfos(supplierInfo.Id).FirstOrDefault();
            if (contacter != null)
            {
                CurrentInfo.SupplierContacterName = contacter.ContacterName;
                CurrentInfo.SupplierMobie = contacter.Mobie;
                CurrentInfo.SupplierEmail = contacter.Email;

                CurrentInfo.SupplierTelCountryNo = contacter.TelCountryNo;
                CurrentInfo.SupplierTelNo = contacter.TelNo;
                CurrentInfo.SupplierFaxCountryNo = contacter.FaxCountryNo;
                CurrentInfo.SupplierFaxNo = contacter.FaxNo;
            }
            // CustomNo is set to the bill number, which is new for each contract, so the duplicate
            // test is expected to pass.
            this._currentInfo.CustomNo = _currentInfo.BillNo;
            // The round trip through ToShortDateString and Parse cuts the time to midnight. The
            // contract date falls 10 days before to 19 days after today. The period starts today
            // and ends 3 to 9 days later.
            this._currentInfo.ContractDate = DateTime.Parse(DateTime.Now.AddDays(new Random().Next(-10, 20)).ToShortDateString());
            this._currentInfo.ContractStartDate = DateTime.Parse(DateTime.Now.ToShortDateString());
            this._currentInfo.ContractEndDate = DateTime.Parse(DateTime.Now.AddDays(new Random().Next(3, 10)).ToShortDateString());
            this.CurrentInfo.PaymentMode = "现金支付";
            this.CurrentInfo.PaymentConvention = "货到付款";
            this.CurrentInfo.DeliveryMode = "物流派送";

            // Repeats the duplicate and overlap tests from Save on the generated contract.
            List<ContractInfo> contracts = contractService.GetContracts(false, 0, 1000);
            if (!string.IsNullOrEmpty(_currentInfo.CustomNo) && contractService.CheckIsSameCustomNoInNormal(_currentInfo))
            {
                IsSameNoInNormal = true;
            }
            contracts = contracts.Where(info => info.BillNo != CurrentInfo.BillNo && info.SupplierInfo.SupplierNo == CurrentInfo.SupplierInfo.SupplierNo && (info as ContractInfo).ProdNos.Split(',').Intersect(CurrentInfo.UIProdInfos.Select(uiinfo => uiinfo.ProdNo)).Any()).ToList();
            if (contracts.Any(contract => (!(contract.ContractEndDate < CurrentInfo.ContractStartDate) && !(contract.ContractStartDate > CurrentInfo.ContractEndDate))))
            {
                IsTimeOverlap = true;
            }

            if (_isSameNoInNormal || _isTimeOverlap)
            {
                return false;
            }

            if (!this.SaveAttachment(UrlHelper.DocumentPath))
            {
                return false;
            }

            // The lines are kept aside across base.Save for the same reason as in Save.
            var temp = _currentInfo.UIProdInfos;

            #region copy save
            base.Save();
            if (DetailViewModelMode == DetailViewModelMode.Modify)
            {
                var listViewModel = ClassFactory.GetInstance<IContractListManagerViewModel>();
                listViewModel.RemoveInfo(_anotherInfo);
                listViewModel.AddInfo(_currentInfo);
            }
            _currentInfo.ProdInfos = temp;

            foreach (var prodInfo in _currentInfo.UIProdInfos)
            {
                this.SaveCommonParam(prodInfo.Unit, CommonParamType.UnitParam);
            }

            this.SaveCommonParam(_currentInfo.DeliveryMode, CommonParamType.DeliveryMode);
            this.SaveCommonParam(_currentInfo.PaymentMode, CommonParamType.PaymentMode);
            this.SaveCommonParam(_currentInfo.PaymentConvention, CommonParamType.PaymentConvention);

            prodInfoService.AddRelation(this.CurrentInfo.SupplierInfo, _currentInfo.UIProdInfos.Select(tr => tr.ProdNo).ToList());

            foreach (var prodInfoOfContract in this.CurrentInfo.UIProdInfos)
            {
                if (!string.IsNullOrEmpty(_currentInfo.ProdNos))
                {
                    _currentInfo.ProdNos += "," + prodInfoOfContract.ProdNo;
                }
                else
                {
                    _currentInfo.ProdNos = prodInfoOfContract.ProdNo;
                }
            }

            // Reached only when every check passed. After this the contract is added to the list,
            // or replaced there in modify mode.
            contractService.Save(_currentInfo);
            if (DetailViewModelMode == DetailViewModelMode.New)
            {
                var listViewModel = ClassFactory.GetInstance<IContractListManagerViewModel>();
                listViewModel.AddInfo(_currentInfo);
            }
            if (DetailViewModelMode == DetailViewModelMode.Modify)
            {
                var listViewModel = ClassFactory.GetInstance<IContractListManagerViewModel>();
                listViewModel.RemoveInfo(_anotherInfo);
                listViewModel.AddInfo(_currentInfo);
            }
            #endregion
            return true;
        }

        private ProdInfo GetRandomProd()
        {
            // With fewer than 25 products in the catalogue, a warning is shown and null is
            // returned, which ends the batch.
            int max = prodInfoService.GetRowCount();
            if (max < 25)
            {
                MessageDialogView.ShowWarning(SelfView, "物品数量低于25！无法继续进行！");
                return null;
            }
            var prods = prodInfoService.GetViewList(false, 0, 1000);
            // The index is drawn from 0 up to one less than the smaller of the row count and the
            // number of products loaded, so it stays within the loaded list.
            return prods.ElementAt(new Random().Next(0, Math.Min(max, prods.Count())));
        }

        #endregion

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

        /// <summary>
        /// Changes to the collection itself are announced. Changes to its contents are raised by
        /// the ObservableCollection.
        /// </summary>
        public ObservableCollection<ProdInfo> SelectedProds
        {
            get
            {
                return _selectedProds;
            }
            set
            {
                _selectedProds = value;
                NotifyOfPropertyChange(() => SelectedProds);
            }
        }

        private void InitSelectedProds()
        {
            // Adds the catalogue product for each line whose number is not yet in SelectedProds.
            // Lines whose number the service does not find, such as a blank line, are skipped.
            foreach (var item in this.CurrentInfo.UIProdInfos)
            {
                // The loop item is copied into a local before the lambda captures it.
                var tmpInfo = item;
                if (SelectedProds.All(prod => prod.ProdNo != tmpInfo.ProdNo))
                {
                    var tmpProd = prodInfoService.GetProdInfo(tmpInfo.ProdNo);
                    if (tmpProd != null)
                    {
                        SelectedProds.Add(tmpProd);
                    }
                }
            }
        }

        public override void HandleScrollViewer(object viewer, int addoffset = 30)
        {
            try
            {
                // The view is read dynamically, so a view without BillViewer.ScrollViewer throws
                // at runtime. The empty catch swallows that, and nothing scrolls.
                dynamic thisView = viewer;
                var offset = thisView.BillViewer.ScrollViewer.VerticalOffset;
                thisView.BillViewer.ScrollViewer.ScrollToVerticalOffset(offset + addoffset);
            }
            catch (Exception)
            {
            }
        }

        public override void InitAutoCompleteProdList()
        {
            // A new list is built each time: every cached product whose number is not in
            // SelectedProds. It is then announced.
            AutoCompleteProdList = new List<ProdInfo>();
            AutoCompleteProdList.AddRange(ListDataFactory.GetInstance().UILoadpros(LoadType.OtherModule).Where(x => SelectedProds.All(select => select.ProdNo != x.ProdNo)));
            NotifyOfPropertyChange(() => AutoCompleteProdList);
        }

        protected override void AfterSelectedProd(ProdInfo selectedProdInfo, ProdInfoOfContract currentProdInfo)
        {
            // The base handles the selection first. Then autocomplete and the shell's selection
            // view are rebuilt, and finally the line's product number is removed from
            // SelectedProds.
            base.AfterSelectedProd(selectedProdInfo, currentProdInfo);

            InitAutoCompleteProdList();

            ClassFactory.GetInstance<IShellViewModel>().ProdSelectChildViewModel = InitProductSelectionChildView(currentProdInfo);

            if (currentProdInfo != null)
                SelectedProds.Remove(SelectedProds.FirstOrDefault(info => info.ProdNo == currentProdInfo.ProdNo));

        }

        public override IProductSingleSelectionListManagerViewModel InitProductSelectionChildView(ProdInfoOfContract currentProdInfo)
        {
            var tmp = base.InitProductSelectionChildView(currentProdInfo);

            // Handles a multi-pick. An empty or null pick does nothing. A lone blank line is
            // removed first, so picked products take its place instead of following an empty row.
            tmp.SelectAllAction = x =>
            {
                if (x == null || !x.Any())
                {
                    return;
                }
                if (_currentInfo.UIProdInfos != null && _currentInfo.UIProdInfos.Count == 1 && _currentInfo.UIProdInfos[0].ProdNo.IsNullOrEmpty())
                {
                    _currentInfo.UIProdInfos.Clear();
                }
                x.Foreach(p => { p.CategoryName = prodInfoService.GetCategoryFullName(p.CatCode); });
                _currentInfo.AddProdInfos(x);
                // Scrolls 30 units per added product. For example, 4 products scroll 120 units to
                // keep the new lines in view.
                HandleScrollViewer(GetView(), 30 * x.Count);
                // Picked products go into SelectedProds before autocomplete is rebuilt, so they
                // drop out of the suggestions.
                x.Foreach(p => SelectedProds.Add(p));
                InitAutoCompleteProdList();

                var tmp2 = ClassFactory.GetInstance<IShellViewModel>();
                tmp2.ProdSelectChildViewModel = InitProductSelectionChildView(currentProdInfo);
                //一次功能只选一次，退出选择子窗体
                ClassFactory.GetInstance<IShellViewModel>().CloseSelectionContentControl();
            };

            // The child view hides its continue-new option.
            tmp.IsShowContinueNew = false;

            return tmp;
        }

        public void RemoveProdInfos(ProdInfoOfContract currentProdInfo)
        {
            // A null argument removes every checked line. Otherwise only the given line is
            // removed.
            if (currentProdInfo == null)
            {
                // ToList takes a snapshot before any removal. Where runs later over that snapshot,
                // so the SelectedProds step below still sees the lines already removed.
                var listCanRemove = CurrentInfo.UIProdInfos.ToList().Where(p => p.IsSelected);
                foreach (var prodInfoEquipment in listCanRemove.ToList())
                {
                    _currentInfo.RemoveProdInfo(prodInfoEquipment);
                }
                foreach (var removed in SelectedProds.Where(x => listCanRemove.Any(p => p.ProdNo == x.ProdNo)).ToList())
                {
                    SelectedProds.Remove(removed);
                }
            }
            else
            {
                _currentInfo.RemoveProdInfo(currentProdInfo);
                ProdInfo removeProd = SelectedProds.FirstOrDefault(x => x.ProdNo == currentProdInfo.ProdNo);
                if (removeProd != null)
                {
                    SelectedProds.Remove(removeProd);
                }
            }

            // An emptied grid gets a blank line again. SelectAllAction later replaces that line
            // when products are picked.
            if (CurrentInfo.UIProdInfos.Count == 0)
            {
                CurrentInfo.UIProdInfos.Add(ProdInfoOfContract.New());
            }

            InitAutoCompleteProdList();

            // The shell's selection view is rebuilt so it reflects the new set of products.
            ClassFactory.GetInstance<IShellViewModel>().ProdSelectChildViewModel = InitProductSelectionChildView(currentProdInfo);
        }

        /// <summary>
        /// Overridden with an empty body, so nothing is copied from a superior bill for contracts.
        /// </summary>
        public override void CopyFromSuperiorBill()
        {
        }

        /// <summary>
        /// Overridden with an empty body, so contracts compute no aggregate amount.
        /// </summary>
        protected override void SumAggregateAmount()
        {
        }
    }
}
