using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.View.ListImportExport;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;

namespace Quabevo.View.Product.ViewModels
{
    /// <summary>
    /// 普通商品列表管理者
    /// The products in use; the selection lists derive from it.
    /// </summary>
    internal class NormalProductListManagerViewModel : ListManagerViewModel<ProdInfo>, INormalProductListManagerViewModel
    {
        protected IProdInfoService prodInfoService;
        protected const string MenuAllRecycle = "AllRecycle";

        /// <summary>Categories by code, with "other" for products without one; filled by InitTreeView.</summary>
        protected Dictionary<string, CommonTuple<string, ProdCategoryInfo>> _categoryLevelDic = new Dictionary<string, CommonTuple<string, ProdCategoryInfo>>();

        public Action<IList<ProdInfo>> SelectAllAction { get; set; }

        public string FilterCombinationOuter { get; set; }

        /// <summary>Products handed in by another screen (the ABC category tool) for its export.</summary>
        public IList<ProdInfo> ExportProds { get; set; }

        /// <summary>Kind of the export asked for, e.g. "abc".</summary>
        public string TypeName { get; set; }

        public NormalProductListManagerViewModel()
        {
            prodInfoService = ClassFactory.GetInstance<IProdInfoService>();
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerProductManagerViewModel>(); }
        }

        /// <summary>The category marked in the tree; null shows all products.</summary>
        public ProdCategoryInfo PreviewCategoryInfo { get; private set; }

        public bool CanNewProdCategory { get; protected set; }

        /// <summary>The product categories the tree shows; filled by InitTreeView.</summary>
        public IList<ProdCategoryInfo> Categories { get; private set; }

        public void InitData()
        {
            LoadData(0, true, true);
        }

        public override void RetryLoadData()
        {
            InitData();
        }

        public void RetryLoadDataWithTree()
        {
            InitTreeView();
            InitData();
        }

        /// <summary>
        /// Loads the products, only those of the marked category when one is marked.
        /// </summary>
        public virtual void LoadData(int page, bool isResetPage = false, bool isResetTree = false)
        {
            if (isResetTree)
                InitTreeView();
            var infos = prodInfoService.GetViewList().Where(x => x.Status != Status.Recycle);
            if (PreviewCategoryInfo != null)
                infos = infos.Where(x => x.CatCode == PreviewCategoryInfo.CatCode);
            InitInfoCollectionView(new ObservableCollection<ProdInfo>(infos));
            FilterInfos();
            LoadDataCompleted();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            if (Infos == null)
                InitData();
        }

        /// <summary>
        /// Keeps the products whose number, name, specification or barcode holds the search text.
        /// </summary>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            if (e != null && e.Key != Key.Return)
                return;
            var key = SearchString;
            InfoCollectionViewFilter(key.IsNullOrEmpty() ? (Func<object, bool>)null : x =>
            {
                var info = x as ProdInfo;
                return info != null && new[] { info.ProdCustomNo, info.ProdName, info.DescItem, info.ProBarcode }.Any(v => v != null && v.Contains(key));
            });
        }

        [AuthorityAttribute(Module = ModuleAuthority.AddProduct)]
        public override void New()
        {
            var detailViewModel = ClassFactory.GetInstance<IProductDetailViewModel>();
            detailViewModel.DetailViewModelMode = DetailViewModelMode.New;
            detailViewModel.InitCategory(PreviewCategoryInfo);
            detailViewModel.Init(null, DetailClosed);
            ContainerViewModel.ActivateItem2(detailViewModel);
        }

        [AuthorityAttribute(Module = ModuleAuthority.ModifyProduct)]
        public override void Modify()
        {
            var info = GetCurrentInfo();
            if (!ViewHelper.HasItemSelected(info, ContainerViewModel.MessagePopUpPanel))
                return;
            var detailViewModel = ClassFactory.GetInstance<IProductDetailViewModel>();
            detailViewModel.DetailViewModelMode = DetailViewModelMode.Modify;
            detailViewModel.Init(prodInfoService.GetMirror(info), DetailClosed);
            ContainerViewModel.ActivateItem2(detailViewModel);
        }

        /// <summary>Closes the detail panel; after a save the list is read again.</summary>
        private void DetailClosed(object saved)
        {
            ContainerViewModel.CloseSelectionContentControl();
            if (saved != null)
                InitData();
        }

        public override void Read()
        {
            Read(GetCurrentInfo());
        }

        [AuthorityAttribute(Module = ModuleAuthority.ReadProduct)]
        public override void Read(ProdInfo info)
        {
            if (info == null)
                return;
            var readViewModel = ClassFactory.GetInstance<IReadProductDetailViewModel>();
            readViewModel.DetailViewModelMode = DetailViewModelMode.ReadOnly;
            readViewModel.Init(info, null);
            ContainerViewModel.ActivateItem2(readViewModel);
        }

        /// <summary>
        /// Moves the selected products to the recycle bin (Status.Recycle); the bin restores or removes them.
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.DeleteProduct)]
        public override void Delete()
        {
            var infos = GetCurrentInfos();
            if (!ViewHelper.HasItemsSelected(infos, ContainerViewModel.MessagePopUpPanel))
                return;
            if (MessageDialogView.ShowWarning(SelfView, "Message_ConfirmDelete?", MessageDialogButton.YesNo) != MessageDialogResult.Yes)
                return;
            var recycle = ClassFactory.GetInstance<IRecycleProductListManagerViewModel>();
            foreach (var info in infos)
            {
                var stored = prodInfoService.GetMirror(info) ?? info;
                stored.Status = info.Status = Status.Recycle;
                prodInfoService.SaveWithCache(stored);
                RemoveInfo(info);
                if (recycle != null)
                    recycle.AddInfo(info);
            }
            ContainerViewModel.MessagePopUpPanel.Show("Message_DeleteSuccessfully");
        }

        /// <summary>
        /// 导入: ListImportExport/ProductExcel checks the Excel file the product import dialog picks and stores
        /// its products in the local database the list reads; its result is shown and the list and its tree
        /// are read again.
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.AddProduct)]
        public override void Import()
        {
            var customPropInfos = ClassFactory.GetInstance<ICustomPropService>().ProdCustomPropInfos;
            new ProductExcel(SelfView, customPropInfos).Import((ILoading)ContainerViewModel, msg =>
            {
                MessageDialogView.ShowSuccess(SelfView, msg);
                ClearSearchOptions();
                RetryLoadDataWithTree();
            });
        }

        /// <summary>
        /// 导出: the products the ABC tool hands in (ExportProds), else the selected ones, through the product
        /// export request; the server's file is saved where the user picks and opened (as the customer list exports).
        /// </summary>
        public override void Export()
        {
            // Taken now: the ABC tool clears ExportProds when Export returns, before the request runs.
            var infos = ExportProds ?? GetCurrentInfos();
            if (ExportProds == null && (infos == null || !infos.Any())
                && MessageDialogEx.ShowWarning(SelfView, "NoSelectedTip", MessageBoxButton.OKCancel, "确定", "取消", "DefaultMessageDialogExStyle") != MessageBoxResult.OK)
            {
                return;
            }
            this.QuabevoRequest(() => QuabevoProductRequestInfo.Export(infos), x1 =>
            {
                x1.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse1 => ViewHelper.SaveExportedExcel(this, quabevoResponse1));
            });
        }

        /// <summary>Search tips; the base list offers none.</summary>
        public virtual void SearchTextPopulating(AutoCompleteBoxEx sender)
        {
        }

        /// <summary>
        /// Puts the new stock figures on the listed products with the same product number.
        /// </summary>
        public void UpdateProdWarehouseInfo(IList<WarehouseInfo> warehouseInfo)
        {
            foreach (var w in warehouseInfo)
            {
                var prod = Infos.FirstOrDefault(x => x.ProdNo == w.ProdNo);
                if (prod != null)
                {
                    prod.NowQuantity = w.NowQuantity;
                    prod.UpperQuantity = w.UpperQuantity;
                    prod.LowerQuantity = w.LowerQuantity;
                }
            }
            NotifyAll();
        }

        public void EnableNewProdCategoryButton()
        {
            CanNewProdCategory = true;
            NotifyOfPropertyChange(() => CanNewProdCategory);
        }

        public void InitTreeView()
        {
            PreviewCategoryInfo = null;
            _categoryLevelDic = new Dictionary<string, CommonTuple<string, ProdCategoryInfo>>();
            Categories = prodInfoService.GetProdCategorys().ToList();
            foreach (var info in Categories)
                _categoryLevelDic[info.CatCode] = new CommonTuple<string, ProdCategoryInfo>(info.CategoryName, info);
            NotifyOfPropertyChange(() => Categories);
            if (!_categoryLevelDic.ContainsKey("other"))
                _categoryLevelDic["other"] = new CommonTuple<string, ProdCategoryInfo>(null, null);
        }

        /// <summary>Shows the products under the tree node <paramref name="key"/>.</summary>
        public virtual void Navigate(string key)
        {
            LeftFilterKey = key;
            ProdCategoryInfo category = null;
            if (_categoryLevelDic.ContainsKey(key))
                category = _categoryLevelDic[key].Second;
            MarkPreviewCategoryInfo(category);
        }

        /// <summary>The category tree of the list: a category lists its products, "AllProduct" (or the root) all.</summary>
        public override void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            if (e == null || e.NewValue == null)
                return;
            MarkPreviewCategoryInfo(e.NewValue as ProdCategoryInfo);
        }

        public void MarkPreviewCategoryInfo(ProdCategoryInfo codeInfo)
        {
            PreviewCategoryInfo = codeInfo;
            LoadData(0, true);
        }

        /// <summary>可选供应商: the suppliers that offer the product, in a child window over the list.</summary>
        public void OpenAvailableSuppliers(ProdInfo info)
        {
            if (info == null)
                return;
            var availableSuppliers = ClassFactory.GetInstance<Interface.Supplier.IAvailableSupplierListManagerViewModel>();
            availableSuppliers.GetAvailableSuppliers(info, InitData);
            ActivateItem(availableSuppliers);
            OpenChildView();
        }

        /// <summary>关联物品: the products associated with the product, in a child window over the list.</summary>
        public void OpenAssociatedProds(ProdInfo info)
        {
            if (info == null)
                return;
            var associatedProds = ClassFactory.GetInstance<Interface.Product.IAssociatedProdListManagerViewModel>();
            associatedProds.GetHasSelectedProds(info, InitData);
            ActivateItem(associatedProds);
            OpenChildView();
        }

        /// <summary>新增分类 under the category marked in the tree (the root when none is).</summary>
        public void NewCategory()
        {
            ViewManager.ShowDetailDialog<IProdCategoryDetailViewModel>(DetailViewModelMode.New, (object)PreviewCategoryInfo ?? "AllManager");
        }

        /// <summary>修改分类: the category marked in the tree.</summary>
        public void ModifyCategory()
        {
            if (PreviewCategoryInfo == null || PreviewCategoryInfo.CatCode == "other")
                return;
            ViewManager.ShowDetailDialog<IProdCategoryDetailViewModel>(DetailViewModelMode.Modify, PreviewCategoryInfo);
        }

        /// <summary>分类排序: the sub-categories of the category marked in the tree.</summary>
        public void OrderCategory()
        {
            if (PreviewCategoryInfo == null)
                return;
            // The tree's categories are a flat list: the marked one gets its sub-categories from it.
            PreviewCategoryInfo.Children = new ObservableCollection<ProdCategoryInfo>(Categories.Where(x => x.ParentCatCode == PreviewCategoryInfo.CatCode));
            var orderViewModel = ClassFactory.GetInstance<Interface.Product.IProdCategoryOrderViewModel>();
            orderViewModel.SetCategory(PreviewCategoryInfo);
            ActivateItem((IScreenViewModel)orderViewModel);
            OpenChildView();
        }

        /// <summary>
        /// 显示物品出入库流水账明细
        /// </summary>
        public void OpenWareHouseProdDetail()
        {
            var info = GetCurrentInfo();
            if (info == null)
                return;
            ClassFactory.GetInstance<Interface.Report.ViewModels.IReportBuilder>().OpenReportFromModule(SelfView, "WarehouseProdJournalAccount", info);
        }

        /// <summary>
        /// 共享给客户: the shared customer picker (customers bound two-way) opens beside the list; ticking a customer
        /// shares the selected products with it (SharedToCustomer, the products' codes), unticking cancels that share.
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.ProductShare)]
        public void SharedToCustomer()
        {
            var prods = GetCurrentInfos();
            if (!ViewHelper.HasItemsSelected(prods, ContainerViewModel.MessagePopUpPanel))
                return;
            var codes = prods.Select(x => x.UsingProdNo).ToList();
            var picker = ClassFactory.GetInstance<ICustomerSharedMultiSelectionListManagerViewModel>();
            picker.BindTwoWay = BindTwoWay.TwoWay;
            picker.InitDefaultSelectStates(new List<string>());
            picker.SelectedAction = (info, chosen) => ShareToCustomers(codes, new List<CustomerInfo> { info }, chosen.Contains(info));
            picker.AllSelectedAction = (infos, isAdd) =>
            {
                if (infos != null && infos.Any())
                    ShareToCustomers(codes, infos, isAdd);
            };
            ContainerViewModel.ActivateItem2(picker);
            ContainerViewModel.OpenSelectionContentControl();
        }

        private void ShareToCustomers(IList<string> codes, IList<CustomerInfo> customers, bool share)
        {
            var customerNos = customers.Select(x => x.CustomerNo).ToList();
            this.QuabevoRequest(() => share
                    ? QuabevoProductRequestInfo.SharedToCustomer(codes, customerNos)
                    : QuabevoProductRequestInfo.CancelSharedToCustomer(codes, customerNos),
                x => ContainerViewModel.MessagePopUpPanel.Show(share ? "SharedSuccessfully" : "CancelSuccessfullyMsg"));
        }

        /// <summary>Opens the supplier list to find a supplier by its phone number.</summary>
        public void QuickFindSupplier()
        {
            ViewManager.ShowContainer<IContainerSupplierManagerViewModel>();
        }
    }
}
