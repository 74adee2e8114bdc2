/*
 * Manages the product lines of a bill in a WPF detail screen: a product picker panel, a product
 * autocomplete box in the grid, and a supplier autocomplete limited to suppliers of the chosen
 * products. When the view loads, it fills the product autocomplete, subscribes to changes in the
 * bill and its rows, and, for new or modified bills, prebuilds the picker on the shell. Picker
 * clicks, select-all and autocomplete picks all edit CurrentInfo's UIProdInfos. Each path then
 * passes through AfterSelectedProd so subclasses can post-process rows. A single row with an empty
 * ProdNo acts as a blank placeholder: it is removed before real products are added and restored
 * when the list would otherwise be empty.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;

namespace Quabevo.Module.Bill.Base
{
    /// <summary>
    /// Base for bill screens whose bill type T holds rows of TProd; the new() constraint lets the
    /// class create blank rows itself.
    /// </summary>
    public abstract class BillDetailViewModelWithProd<T, TProd> : BillDetailViewModel<T>, IBillDetailViewModelWithProd
        where T : BillInfoWithProd<TProd>
        where TProd : ProdInfoOfBill, new()
    {
        /// <summary>
        /// Each read builds a fresh empty row of the concrete row type.
        /// </summary>
        protected override ProdInfoOfBill NewProdInfo { get { return new TProd(); } }

        #region 货品选择视图
        /// <summary>
        /// 初始化货品选择的子视图
        /// </summary>
        public virtual IProductSingleSelectionListManagerViewModel InitProductSelectionChildView(TProd currentProdInfo)
        {
            // Without a bill service no picker is built, and every caller checks for the null
            // result.
            if (CurBillService == null)
            {
                return null;
            }
            var viewModel = ClassFactory.GetInstance<IProductSingleSelectionListManagerViewModel>();
            var prodInfos = new List<ProdInfo>();
            // Copies the full product list so the IsBillSelected flags set below live in this
            // picker's own list.
            prodInfos.AddRange(ListDataFactory.GetInstance().UILoadpros(LoadType.All));
            var selectProdNos = _currentInfo.UIProdInfos.Select(c => c.ProdNo);
            // Marks products already on the bill, so a click on one of them removes it instead of
            // adding it.
            prodInfos.ForEach(x => x.IsBillSelected = selectProdNos.Contains(x.ProdNo));
            viewModel.InitInfoCollectionView(() => { return prodInfos.ToObservableCollection(); }, GetFuncRelateFilter(), item =>
            {
                if (item == null) return;
                var selectedProdInfo = (ProdInfo)item;
                if (selectedProdInfo.IsBillSelected == false)
                {
                    // With no target row the pick appends; with a target row it replaces that row
                    // in place.
                    if (currentProdInfo == null)
                    {
                        // Drops the lone blank placeholder row so the bill does not keep an empty
                        // line beside the new product.
                        if (_currentInfo.UIProdInfos != null && _currentInfo.UIProdInfos.Count == 1 && _currentInfo.UIProdInfos[0].ProdNo.IsNullOrEmpty()) _currentInfo.UIProdInfos.Clear();
                        _currentInfo.AddProdInfos(new List<ProdInfo>() { selectedProdInfo });
                        // Scrolls the rows area by one row height (30) after appending.
                        HandleScrollViewer(GetView(), 30);
                    }
                    else
                    {
                        if (_currentInfo.UIProdInfos != null && _currentInfo.UIProdInfos.Count == 1 && _currentInfo.UIProdInfos[0].ProdNo.IsNullOrEmpty()) _currentInfo.UIProdInfos.Clear();
                        _currentInfo.ReplaceProdInfo(currentProdInfo, selectedProdInfo);
                        var prodInfo = prodInfos.FirstOrDefault(c => c.ProdNo == currentProdInfo.ProdNo);
                        // The replaced product is no longer on the bill, so its flag in the picker
                        // is cleared.
                        if (prodInfo != null) prodInfo.IsBillSelected = false;
                        // Clearing the captured target means later clicks in this same picker
                        // session append rows, and AfterSelectedProd below gets null for this
                        // pick.
                        currentProdInfo = null;
                    }
                }
                else
                {
                    // Removes every row with this ProdNo; ToList snapshots the matches so removal
                    // does not disturb the enumeration.
                    foreach (var p in _currentInfo.UIProdInfos.Where(c => c.ProdNo == selectedProdInfo.ProdNo).ToList())
                    {
                        _currentInfo.UIProdInfos.Remove(p);
                    }
                    // Keeps at least one row by restoring a blank placeholder once the last
                    // product is removed.
                    if (!_currentInfo.UIProdInfos.Any())
                    {
                        _currentInfo.UIProdInfos.Add(new TProd());
                    }
                }
                // Flips the flag for both branches, so an add marks the product and a removal
                // unmarks it.
                selectedProdInfo.IsBillSelected = !selectedProdInfo.IsBillSelected;
                AfterSelectedProd(selectedProdInfo, currentProdInfo);
            });

            viewModel.SelectAllAction = x =>
            {
                if (x == null || !x.Any()) return;
                if (_currentInfo.UIProdInfos != null && _currentInfo.UIProdInfos.Count == 1 && _currentInfo.UIProdInfos[0].ProdNo.IsNullOrEmpty()) _currentInfo.UIProdInfos.Clear();
                _currentInfo.AddSelectAllProdInfos(x, (bp, p) => AfterSelectedProd(bp));
                AfterSelectedProd(x.FirstOrDefault(), null);
                // Scrolls by 30 per picked product, for example 4 products scroll 120.
                HandleScrollViewer(this.GetView(), 30 * x.Count);
                // Select-all closes the picker, while single clicks leave it open.
                ClassFactory.GetInstance<IShellViewModel>().CloseSelectionContentControl();
            };
            return viewModel;
        }

        /// <summary>
        /// 打开货品选择的创建子界面
        /// </summary>
        public virtual void OpenProductCreateChildView()
        {
            // Needs a current grid row, which becomes the row replaced by the product picked in
            // the picker.
            if (GridCurrentSelectItem == null) return;
            var viewModel = InitProductSelectionChildView(GridCurrentSelectItem);
            if (viewModel == null) return;
            ClassFactory.GetInstance<IShellViewModel>().ProdSelectChildViewModel = viewModel;
            // Starts the picker's create form prefilled from the current row's product data.
            viewModel.New(GridCurrentSelectItem.ToProdInfo());
            ClassFactory.GetInstance<IShellViewModel>().OpenSelectionContentControl();
        }

        /// <summary>
        /// 打开货品选择的选择的子界面
        /// </summary>
        public virtual void OpenProductSelectionChildView(TProd currentProdInfo = null)
        {
            // A null currentProdInfo makes picks append rows instead of replacing one.
            var viewModel = InitProductSelectionChildView(currentProdInfo);
            if (viewModel == null) return;
            ClassFactory.GetInstance<IShellViewModel>().ProdSelectChildViewModel = viewModel;
            ClassFactory.GetInstance<IShellViewModel>().OpenSelectionContentControl();
        }

        /// <summary>
        /// 货品选择视图中,选择货品后捆绑的委托,用户可以进行一定数据的后加工
        /// </summary>
        protected virtual void AfterSelectedProd(ProdInfo selectedProdInfo, TProd currentProdInfo)
        {
            // Default post-processing only calls AddReferencePrice, which is empty here, so
            // subclasses add behaviour by overriding either method.
            AddReferencePrice(selectedProdInfo);
        }

        /// <summary>
        /// Per-row hook used by select-all, receiving the bill row created for each product.
        /// </summary>
        protected virtual void AfterSelectedProd(TProd billProdInfo)
        {
            AddReferencePrice(billProdInfo);
        }

        /// <summary>
        /// 添加参考价格的信息
        /// </summary>
        public virtual void AddReferencePrice(TProd selectedProdInfo)
        {

        }

        /// <summary>
        /// 添加参考价格的信息
        /// </summary>
        public virtual void AddReferencePrice(ProdInfo selectedProdInfo)
        {

        }
        #endregion

        #region 货品供应商自动补全
        public override void InitAutoCompleteSupList()
        {
            base.InitAutoCompleteSupList();
            var supList = ListDataFactory.GetInstance().OtherModelLoadSupplierInfos().ToList();
            // Changes the list only when the first row holds a real product; otherwise the list
            // set by the base call stays.
            if (_currentInfo.UIProdInfos != null && _currentInfo.UIProdInfos.Any() && _currentInfo.UIProdInfos[0].ProdNo.IsNotNullOrEmpty())
            {
                // With no supplier filter every supplier is offered; with one, the list is
                // narrowed to suppliers of the products on the bill.
                if (this.FuncSupFilter() == null)
                {
                    this.AutoCompleteSupList = supList;
                }
                else
                {
                    var suppliers = GetRefrenceSuppNos();
                    this.AutoCompleteSupList = supList.Where(x => suppliers.Contains(x.SupplierNo)).ToList() ?? supList;
                    this.SupAutoCompleteTitele = "已选物品的可供供应商";
                }
            }
        }

        public override List<string> GetRefrenceSuppNos()
        {
            List<string> suppliers;
            // Null, not an empty list, means the bill has no real product yet.
            if (_currentInfo.UIProdInfos == null || _currentInfo.UIProdInfos.Count == 0 || _currentInfo.UIProdInfos[0].ProdNo.IsNullOrEmpty()) suppliers = null;
            else
            {
                suppliers = new List<string>();
                var prods = ListDataFactory.GetInstance().UILoadpros(LoadType.All);
                // Joins bill rows to the product catalogue by ProdNo and collects each matched
                // product's comma-separated SupplierNos string.
                var supplierNos = CurrentInfo.UIProdInfos
                   .SelectMany(c => prods, (c, p) => new { c, p })
                   .Where(c => c.c.ProdNo == c.p.ProdNo)
                   .Select(c => c.p.SupplierNos)
                   .Where(x => !string.IsNullOrEmpty(x))
                   .Distinct()
                   .ToList()
                   ;
                var groupedItems = from item in supplierNos
                                   from supplierNo in item.Split(',')  //从分割后的结果集中依次获得元素和常量      
                                   where !string.IsNullOrEmpty(supplierNo)
                                   select new { Item = item, supplierNo = supplierNo };
                foreach (var supplierNo in groupedItems.Select(c => c.supplierNo))
                {
                    suppliers.Add(supplierNo);
                }
                suppliers = suppliers.Distinct().ToList();
            }
            return suppliers;
        }
        #endregion

        #region 货品自动补全
        /// <summary>
        /// 单据的可选物品
        /// </summary>
        public List<ProdInfo> AutoCompleteProdList { get; set; }
        /// <summary>
        /// The grid row in focus; autocomplete picks and the create picker replace this row.
        /// </summary>
        public TProd GridCurrentSelectItem
        {
            get
            {
                return _currentSelectItem;
            }
            set
            {
                _currentSelectItem = value;
                NotifyOfPropertyChange(() => GridCurrentSelectItem);
            }
        }

        public string ProdAutoCompleteTitele
        {
            get
            {
                return _prodAutoCompleteTitele;
            }
        }

        /// <summary>
        /// Reloads the full product list and notifies the view of both the list and the title; it
        /// is also rerun whenever the bill's supplier changes.
        /// </summary>
        public virtual void InitAutoCompleteProdList()
        {
            AutoCompleteProdList = ListDataFactory.GetInstance().UILoadpros(LoadType.All);
            NotifyOfPropertyChange(() => AutoCompleteProdList);
            NotifyOfPropertyChange(() => ProdAutoCompleteTitele);
        }

        /// <summary>
        /// 单据货品区滚动,以使页面能够自动滚动
        /// </summary>
        public virtual void HandleScrollViewer(object viewer, int addoffset = 30)
        {

        }
        #endregion

        /// <summary>
        /// 从自动补全框中,填充ProdInfo
        /// 只用于从货品自动补全框中填充
        /// </summary>
        public virtual void FillProdInfo(object sender, SelectionCompletedEventArgs e)
        {
            var autoProd = sender as GridAutoCompleteBox;
            if (autoProd == null) return;
            var container = e.SelectedItem;
            var selectedProdInfo = container as ProdInfo;
            if (selectedProdInfo == null) return;
            if (_currentInfo.UIProdInfos != null && _currentInfo.UIProdInfos.Count == 1 && _currentInfo.UIProdInfos[0].ProdNo.IsNullOrEmpty()) _currentInfo.UIProdInfos.Clear();
            // The index is read before removal so the new product takes the old row's position.
            var index = _currentInfo.UIProdInfos.IndexOf(GridCurrentSelectItem);
            _currentInfo.RemoveProdInfo(GridCurrentSelectItem);
            _currentInfo.AddProdInfo(selectedProdInfo, index);
            // Passes the row that was just removed as the replaced row.
            AfterSelectedProd(selectedProdInfo, GridCurrentSelectItem);
        }

        private TProd _currentSelectItem;

        private ICommonHandler<T> _curBillService;

        /// <summary>
        /// InitProductSelectionChildView returns null while this is unset.
        /// </summary>
        protected virtual ICommonHandler<T> CurBillService { get => _curBillService; set => _curBillService = value; }

        /// <summary>
        /// Watches the bill's rows and supplier; run when the view loads and again by a screen whose
        /// lines arrive later and replace CurrentInfo.
        /// </summary>
        protected override void AddSubscribeNotify()
        {
            base.AddSubscribeNotify();
            if (CurrentInfo.UIProdInfos != null)
            {
                // Changes to the first row refresh the supplier autocomplete, because that row
                // decides whether the supplier list is narrowed.
                this.CurrentInfo.UIProdInfos.FirstOrDefault().SubscribeNotify((sender, e) =>
                {
                    if (this.CurrentInfo.UIProdInfos.FirstOrDefault() != null)
                        this.InitAutoCompleteSupList();
                }, this);
                this.CurrentInfo.UIProdInfos.Foreach(item =>
                {
                    // Any property change on a row marks the bill as changed; the early return
                    // skips re-setting the flag once it is already true.
                    item.SubscribeNotify((sender, e) =>
                    {
                        if (HasChanged) return;
                        HasChanged = true;
                    }, this);
                });
                // Adding or removing rows changes the products and therefore their suppliers, so
                // the supplier list is refreshed and the bill marked changed.
                this.CurrentInfo.UIProdInfos.SubscribeCollectionNotify(delegate
                {
                    this.InitAutoCompleteSupList();
                    if (HasChanged) return;
                    HasChanged = true;
                }, this);
            }
            CurrentInfo.SubscribeNotify((s, e) =>
            {
                var propertyName = e.PropertyName;
                switch (propertyName)
                {
                    // Only a supplier change reloads the product autocomplete list.
                    case "SupplierInfo":
                        this.InitAutoCompleteProdList();
                        break;
                }
            }, this);
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // The product list is loaded before the subscriptions are made, so the initial load
            // does not go through the change handlers.
            InitAutoCompleteProdList();
            AddSubscribeNotify();

            //默认为新建或修改模式,子视图进行初始化(放在View中加载完成可以异步打开,提升用户体验)
            // A bill whose lines are still being fetched gets its panel when the picker opens.
            if ((DetailViewModelMode == DetailViewModelMode.New || DetailViewModelMode == DetailViewModelMode.Modify) && CurrentInfo.UIProdInfos != null)
            {
                // default(TProd) is null, so picks in the prebuilt picker append rows; it is
                // stored on the shell but not opened.
                var prodSelectionView = InitProductSelectionChildView(default(TProd));
                ClassFactory.GetInstance<IShellViewModel>().ProdSelectChildViewModel = prodSelectionView;
            }
        }
        protected BillDetailViewModelWithProd()
        {
        }
    }
}
