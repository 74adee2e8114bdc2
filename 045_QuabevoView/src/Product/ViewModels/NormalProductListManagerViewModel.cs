using System;
using System.Collections.Generic;
using Quabevo.Core.Infrastructure;
using System.Linq;
using System.Windows;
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
            var infos = prodInfoService.GetViewList();
            if (PreviewCategoryInfo != null)
                infos = infos.Where(x => x.CatCode == PreviewCategoryInfo.CatCode);
            InitInfoCollectionView(infos.ToList());
            LoadDataCompleted();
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
            foreach (var info in prodInfoService.GetProdCategorys())
                _categoryLevelDic[info.CatCode] = new CommonTuple<string, ProdCategoryInfo>(info.CategoryName, info);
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

        public void MarkPreviewCategoryInfo(ProdCategoryInfo codeInfo)
        {
            PreviewCategoryInfo = codeInfo;
            LoadData(0, true);
        }

        /// <summary>Opens the supplier list to find a supplier by its phone number.</summary>
        public void QuickFindSupplier()
        {
            ViewManager.ShowContainer<IContainerSupplierManagerViewModel>();
        }
    }
}
