/*
 * Runs the list screen for active products: it loads them into a sorted, filterable collection
 * view and a category tree, filters that view when tree nodes are chosen, and opens detail screens
 * for reading, creating and editing. It also starts purchase orders and purchase requisitions from
 * the selected product, and links suppliers to it through a multi-selection child window.
 * RefreshData sets things up in a fixed order: the collection view must exist before InitSublist
 * hooks its CurrentChanged event. The child window is handed in through ChildViewLoaded, and
 * OpenMultiSelectionSupplierChildView and CloseChildView both use that stored window.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Quabevo.Core.ViewModelComponent.ViewModels.IStatusListManageDetailLogger;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Module.Common.Constants;
using Quabevo.Specila.Excel;
using Quabevo.Module.Interface.PurchaseOrder.Repositories;
using Quabevo.Module.Product.Resources.I18n;
using Quabevo.Module.Interface.PurchaseRequisition.Repositories;
using Quabevo.Module.Interface.InquireBill.RepositoryInterface;
using Quabevo.Module.Interface.WarehouseBill.RepositoryInterface;
using Quabevo.Module.Interface.ReceiverInfo.RepositoryInterface;
using Quabevo.Module.Interface.ReturnedInfo.RepositoryInterface;
using Quabevo.Module.Interface.Supplier.Repositories;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Core.ViewModelComponent.Deligates;
using Quabevo.Core.NH;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.Container;
using Quabevo.Core.NH.Specification;
using Quabevo.Domain.Infrastructure;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Module.Rules;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Core.Infrastructure;
using Quabevo.Domain.Modules.Users;
using Quabevo.Domain.Modules.Receiver;
using Quabevo.Domain.Modules.Returned;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Domain.Modules.WareHouse;
using Quabevo.Domain.Strategy.Bills;
using Quabevo.Module.Interface.Product.Strategy;
using Quabevo.Module.Interface.PurchaseRequisition.ViewModels;
using Microsoft.Windows.Controls.DataGrid;


namespace Quabevo.Module.Product.ViewModels
{
    internal partial class NormalProductListManagerViewModel : NormalStatusListManagerViewModel<ProdInfo>,
        INormalProductListManagerViewModel
    {
        /// <summary>
        /// True only when the shell's IsShowDemoDeleteBt flag is set and the saved setting has not
        /// yet marked the product-guide context menu as known.
        /// </summary>
        public bool IsShowContextMenuInProductGuideKnown 
        {
            get
            {
                // The settings file at UnitOfWork.AppSettingPath is loaded again on every read, so
                // the value follows the file's current contents.
                var setting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
                if (!IocApp.Get<IShellViewModel>().IsShowDemoDeleteBt)
                {
                    return false;
                }
                return !setting.ContextMenuInProductGuideKnown;
                
            }
        }
        #region 构造函数
        /// <summary>
        /// Starts on the "all products" category and no supplier list, and sets the default file
        /// name for Excel export.
        /// </summary>
        public NormalProductListManagerViewModel(IProductRepository repository)
        {
            _currentCategoryName = "所有物品";
            SupplierAllInfos = null;
            _repository = repository;
            ExportExcelDefaultFileName = "物品信息导出模板.xls";
        }
        #endregion

        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return IocApp.Get<IContainerProductManagerViewModel>(); }
        }

        #region 数据加载
        /// <summary>
        /// The order matters: the filter key is reset to the all-products menu, the collection view
        /// is built from GetManager sorted descending, then the tree is built, and only after that
        /// does InitSublist attach to the view's CurrentChanged event.
        /// </summary>
        public override void RefreshData()
        {
            LeftFilterKey = MenuAllManager;
            InitInfoCollectionView(() => GetManager(), null, ListSortDirection.Descending, null);
            InitTreeView();
            NotifyAll();
            LockOnActive = true;
            InitSublist();
            base.RefreshData();
        }

        

        /// <summary>
        /// After the base notifications, the view is refreshed so that its current filter and sort
        /// are applied again to any changed items.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();
            _infoCollectionView.Refresh();
        }
        #endregion
        #region 编辑

        #region 详细

        public override void Read()
        {
            ViewManager.ShowReadDetail<IReadProductDetailViewModel>();
        }

        #endregion

        /// <summary>
        /// 子Window用的datagrid的collectionview
        /// </summary>
        public void OpenMultiSelectionSupplierChildView()
        {
            // Works on the repository mirror of the current item. When there is no current
            // selection, nothing opens.
            var prodInfo = _repository.GetMirror<ProdInfo>(GetCurrentInfo());
            if (prodInfo == null)
            {
                return;
            }

            OpenMultiSelectionSupplierChildView(prodInfo);
        }
        /// <summary>
        /// 打开子Window用的datagrid的collectionview
        /// </summary>
        public void OpenMultiSelectionSupplierChildView(ProdInfo currentInfo)
        {
            StringBuilder strSQLFilter = new StringBuilder();

            strSQLFilter.AppendLine("select a.SupplierNo from SUPPLIER_INFO a");
            // A supplier row joins only when replacing its SupplierNo inside the product's
            // SupplierNos removes nothing, which means the product does not list it yet. For
            // example, with SupplierNos "S1,S2" the supplier "S3" leaves the length unchanged, a
            // difference of 0, so it is kept, while "S1" shortens the text and is left out. Single
            // quotes in ProdNo are doubled before the value goes into the SQL text.
            strSQLFilter.AppendLine(string.Format("INNER JOIN PROD_INFO b on length(b.SupplierNos)-length(replace(b.SupplierNos,a.SupplierNo,''))=0 and b.ProdNo='{0}'"
                , (currentInfo.ProdNo ?? string.Empty).Replace("'", "''")));

            var dt= GetData(strSQLFilter.ToString());
            int dataNums = 0;
            if (dt!=null)
            {
                dataNums = dt.Rows.Count;
            }
            // A null result and an empty table are treated the same: the user gets a warning that
            // no supplier can be linked, and no window opens.
            if (dataNums==0)
            {
                MessageDialogView.ShowWarning(SelfView,"该物品暂无可关联的供应商，请知悉！如有需要，请新建供应商。", MessageDialogButton.OK);
                return;
            }

            var viewModel =
                IocApp.Get<ISupplierInfoMultiSelectionListManagerViewModel>();
            //子窗体新建按钮标识
            viewModel.IsDisplayNewButton = true;
            // The child list shows every supplier sorted by SupplierNo, newest first. The delegate
            // runs when the selection is confirmed, and the window is closed in every case,
            // whether or not the product passes CheckInfo.
            viewModel.InitInfoCollectionView(
                () => _repository.GetInfos<SupplierInfo>().ToList(), "SupplierNo",
                ListSortDirection.Descending,
                delegate
                {
                    if (_repository.CheckInfo(currentInfo, new SpecificationBasic(currentInfo)))
                    {
                        _repository.InitLazyLoad(currentInfo);
                        if (currentInfo.SupplierInfos == null)
                        {
                            currentInfo.SupplierInfos = new List<SupplierInfo>();
                        }
                        // Except leaves out suppliers that are already linked and repeated picks,
                        // so confirming the same supplier twice does not add it twice.
                        currentInfo.SupplierInfos.AddRange(((IMultiSelectionSupplierInfoListManagerViewModel) (viewModel)).SelectedInfos.Except(currentInfo.SupplierInfos));
                        NotifyAll();
                    }
                    CloseChildView();
                });
            ActivateItem(viewModel);
            // This needs _childView, which ChildViewLoaded sets, to be present before it runs.
            _childView.WindowState = ChildViewState.Open;
        }

        /// <summary>
        /// 从供应商快捷下单
        /// </summary>
        /// <param name="info"></param>
        public void OrderFromSupplierInfo(SupplierInfo info)
        {
            // Builds a new purchase order for the given supplier. Contact fields come only from
            // the supplier's first contacter, and stay unset when the supplier has no contacters.
            var purchaseOrderBillInfo = PurchaseOrderBillInfo.New();
            purchaseOrderBillInfo.SupplierInfo = info;
            purchaseOrderBillInfo.SupplierName = info.SupplierName;
            if (info.ContacterInfos != null && info.ContacterInfos.Any())
            {
                purchaseOrderBillInfo.SupplierContacterName = info.ContacterInfos.FirstOrDefault().ContacterName;
                purchaseOrderBillInfo.SupplierMobie = info.ContacterInfos.FirstOrDefault().Mobie;
                purchaseOrderBillInfo.SupplierTelCountryNo = info.ContacterInfos.FirstOrDefault().TelCountryNo;
                purchaseOrderBillInfo.SupplierTelNo = info.ContacterInfos.FirstOrDefault().TelNo;
                purchaseOrderBillInfo.SupplierFaxCountryNo = info.ContacterInfos.FirstOrDefault().FaxCountryNo;
                purchaseOrderBillInfo.SupplierFaxNo = info.ContacterInfos.FirstOrDefault().FaxNo;
                purchaseOrderBillInfo.SupplierEmail = info.ContacterInfos.FirstOrDefault().Email;
            }
            purchaseOrderBillInfo.BankAccount = info.BankAccount;
            purchaseOrderBillInfo.OpeningBank = info.OpeningBank;
            // Uses the _currentInfo field rather than a repository mirror. Each product line on
            // the order is priced at that product's ReferencePrice.
            purchaseOrderBillInfo.ProdInfos.Add(ProdInfoOfPurchaseOrder.Copy(_currentInfo));
            foreach (var prodInfo in purchaseOrderBillInfo.ProdInfos)
            {
                prodInfo.UnitPrice = _currentInfo.ReferencePrice;
            }
            ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.New,
                                                                         purchaseOrderBillInfo);
        }
        
        /// <summary>
        /// 物品申购 从物品管理
        /// </summary>
        public void PurchaseRequisitionFromProd()
        {
            // Same pattern as the order shortcut, but it reads the repository mirror of the
            // current selection, returns when there is none, and prices each requisition line at
            // ReferencePrice.
            var currentInfo = _repository.GetMirror<ProdInfo>(GetCurrentInfo());
            if (currentInfo==null)
            {
                return;
            }
            var purchaseRequisitionBillInfo = PurchaseRequisitionBillInfo.New();
            purchaseRequisitionBillInfo.ProdInfos.Add(ProdInfoOfPurchaseRequisition.Copy(currentInfo));
            foreach (var prodInfo in purchaseRequisitionBillInfo.ProdInfos)
            {
                prodInfo.UnitPrice = currentInfo.ReferencePrice;
            }
            ViewManager.ShowDetail<IPurchaseRequisitionBillDetailViewModel>(DetailViewModelMode.New,
                                                                         purchaseRequisitionBillInfo);
        }
        #endregion



        private string _currentCategoryName;


        public override void AddInfo(object info)
        {
            // After the base adds the item, the per-category product counts are updated. A
            // Chinese-aware ascending sort on CategoryInfo.CategoryFullName is set up only the
            // first time, while the view has no CustomSort, so a sort already in place is not
            // replaced.
            base.AddInfo(info);
            StatisticCategoryProdCount(info as ProdInfo);
            if ((InfoCollectionView != null) && (((ListCollectionView)InfoCollectionView).CustomSort == null))
            {
                ((ListCollectionView)InfoCollectionView).CustomSort = new ChineseComparer(new SortDescription("CategoryInfo.CategoryFullName", ListSortDirection.Ascending));
            }
        }
        /// <summary>
        /// 预选中的分类信息给子窗口用
        /// </summary>
        /// <param name="codeInfo"></param>
        public void MarkPreviewCategoryInfo(ProdCategoryInfo codeInfo)
        {
            // Stores the category so that child windows opened afterwards can preselect it. Modify
            // calls this before it opens the edit detail.
            _previewCategoryInfo = codeInfo;
        }
        /// <summary>
        /// 处理切换树视图时的过滤命令
        /// </summary>
        /// <param name="e"></param>
        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            // The filter key comes from the SelectMark of the chosen tree item. It stays empty
            // when the chosen object is not a TreeViewItem, and it is null when no event or no new
            // value is given.
            string linkKey=string.Empty;
            if (e == null || e.NewValue == null)
            {
                linkKey = null;
            }
            else if (e.NewValue is TreeViewItem)
            {
                linkKey = (e.NewValue as TreeViewItemEx).SelectMark;
            }
            // TypeName is updated only for a non-empty key.
            if (linkKey != null && linkKey != "")
            {
                TypeName = linkKey;
            }
            var node = (ContainerViewModel.GetActiveItem());
            // Picking "New" while a detail in New mode is already active does nothing, so the open
            // new-item form is kept.
            if (linkKey == "New" && node is IDetailViewModel && (node as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.New)
            {
                return;
            }
            // Picking the filter that is already active returns straight away, unless the active
            // screen is a detail in New mode. In that case the list is shown and filtered again.
            if (linkKey == LeftFilterKey)
            {
                if (node is IDetailViewModel && node is IDetailViewModel && (node as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.New)
                {

                }
                else
                {
                    return;
                }
               
            }

            // When the active detail screen refuses to be left (CanLeave(false) returns false),
            // the tree event is marked handled and the switch is stopped.
            if (linkKey.IsNotNullOrEmpty() && node != null && node is IDetailViewModel)
            {
                if (!node.SaftyGetProperty<bool, IDetailViewModel>(containerViewModel => containerViewModel.CanLeave(false)))
                {
                    e.Handled = true;
                    return;
                }
            }
            // With no SelectMark, the key falls back to the text of the selected object. With no
            // selected object at all, the method ends.
            if (linkKey.IsNullOrEmpty())
            {
                if (e == null || e.NewValue == null)
                {
                    return;
                }
                linkKey = e.NewValue.ToString();
            }
            switch (linkKey)
            {
                case "New":
                    CanNewProdCategoryButton1 = false;
                    New();
                    break;
                case MenuAllManager:
                    LeftFilterKey = linkKey;
                    CanNewProdCategoryButton1 = true;
                    ContainerViewModel.ShowScreenInMe(this);
                    InfoCollectionViewFilter();
                    break;
                case MenuAllRecycle:
                    LeftFilterKey = linkKey;
                    CanNewProdCategoryButton1 = false;
                    // The recycle-bin list manager is shown and filtered, and its LeftFilterKey is
                    // set through dynamic dispatch, which binds at runtime, so that both screens
                    // hold the same key.
                    var recycle = ContainerViewModel.GetListManagerViewModel(Status.Removed) as IRecycleProductListManagerViewModel;
                    ContainerViewModel.ShowScreenInMe(recycle);
                    recycle.InfoCollectionViewFilter();
                    dynamic child = recycle;
                    child.LeftFilterKey = LeftFilterKey = linkKey;
                    break;
                case MenuOther:
                    LeftFilterKey = linkKey;
                    CanNewProdCategoryButton1 = false;
                    ContainerViewModel.ShowScreenInMe(this);
                    InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, ProdInfo>(info =>
                    {
                        // Shows only products whose category code equals the MenuOther key itself.
                        return info.CategoryInfo.CatCode == MenuOther;
                    }));
                    
                    break;
                default:
                    LeftFilterKey = linkKey;
                    // Category codes encode their level in trailing zeros. A code ending in "00"
                    // also matches the "0000" test, so the first two branches cover both upper
                    // levels: new products can be created for those levels, but not for leaf
                    // codes.
                    if (linkKey.EndsWith("0000") || linkKey.EndsWith("00"))
                    {
                        CanNewProdCategoryButton1 = true;
                    }
                    else
                    {
                        CanNewProdCategoryButton1 = false;
                    }
                    ContainerViewModel.ShowScreenInMe(this);
                    //这里实现筛选
                    InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, ProdInfo>(info =>
                                                                                     {
                                                                                         // Worked example: "120000" keeps codes starting with
                                                                                         // "12", "123400" keeps codes starting with "1234",
                                                                                         // and any other key must match exactly. The "0000"
                                                                                         // test has to come first, or top-level keys would
                                                                                         // only match on four characters.
                                                                                         if (linkKey.EndsWith("0000"))
                                                                                         {
                                                                                             return info.CategoryInfo.CatCode.StartsWith(linkKey.Substring(0, 2));
                                                                                         }
                                                                                         if (linkKey.EndsWith("00"))
                                                                                         {
                                                                                             return info.CategoryInfo.CatCode.StartsWith(linkKey.Substring(0, 4));
                                                                                         }
                                                                                         return info.CategoryInfo.CatCode == linkKey;
                                                                                     }));
                    break;
            }
            // The chosen key is recorded on the container, and the custom property info is reset
            // after every switch that is not cut short.
            ContainerViewModel.SelectMarkName = linkKey;
            InitCustomPropInfos(null);
        }
        /// <summary>
        /// 按钮暂用
        /// </summary>
        public void EnableNewProdCategoryButton()
        {
            // Creating categories is turned off under the MenuOther filter and turned on for every
            // other filter.
            if (LeftFilterKey == MenuOther)
            {
                CanNewProdCategoryButton1 = false;
                return;
            }
            CanNewProdCategoryButton1 = true;
        }

        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            _childView = childWindow;
        }

        public virtual void CloseChildView()
        {
            _childView.WindowState = ChildViewState.Closed;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Gives the view collection the repository's GetList as its source, with no extra
            // argument.
            InitForViewCollection(t => t.GetList(),null);
        }

        #region 分类编码维护

        public override void New()
        {
            // When the detail view model cannot be resolved, an exception is thrown inside a
            // delegate passed to SoaInvokeHelper.TaskStart.
            var detailViewModel = IocApp.Get<IProductDetailViewModel>();
            if (detailViewModel==null)
            {
                SoaInvokeHelper.TaskStart(() =>
                {
                    throw new Exception("NormalProductListManagerViewModel中New()方法detailViewModel为空！");
                });
            }
            // The all-products and recycle filters, and an empty filter, choose the MenuOther
            // category entry. Any other filter chooses its own entry, and the MenuOther entry is
            // used when that entry is null. The Second member of the chosen entry becomes the new
            // product's category.
            var targetCategory = (_categoryLevelDic[LeftFilterKey == MenuAllManager || LeftFilterKey == MenuAllRecycle || LeftFilterKey.IsNullOrEmpty() ? MenuOther : LeftFilterKey] ?? _categoryLevelDic[MenuOther]);
            if (targetCategory==null)
            {
                SoaInvokeHelper.TaskStart(() =>
                {
                    throw new Exception("NormalProductListManagerViewModel中New()方法dic为空！");
                });
            }
            detailViewModel.InitCategory(targetCategory.Second);
            ViewManager.ShowDetail(detailViewModel, DetailViewModelMode.New, null, null);
        }

        #endregion
        public override void Modify()
        {
            // Works on the mirror of the current selection and stops when there is none.
            var currentInfo = _repository.GetMirror<ProdInfo>(GetCurrentInfo());
            if (currentInfo == null)
            {
                return;
            }
            string stipulation = string.Empty;
            if (_repository.SaftyGetProperty<bool, IProductRepository>(r => r.CheckBillReferenced(currentInfo)))
            {
                stipulation = "该物品已发生业务，修改后不影响历史单据，但建议您修改后同时对单据上的物品信息进行更新，否则可能会影响后续业务，确定要修改吗？";
            }
            // When the product is referenced by core bills or contracts, this stronger message
            // replaces the one set for ordinary bill references, so the check run last decides the
            // wording.
            if (_repository.SaftyGetProperty<bool, IProductRepository>(r => r.CheckBillCoreReferenced(currentInfo))
                || _repository.SaftyGetProperty<bool, IProductRepository>(r => r.CheckContractReferenced(currentInfo)))
            {
                stipulation = "该物品已发生业务，修改将导致与历史单据信息不一致，确定要修改吗？";
            }

            if (!string.IsNullOrEmpty(stipulation))
            {
                var dialogResult = MessageDialogView.ShowWarning(SelfView, stipulation);
                // Only an explicit No cancels. When there is no message, the edit opens without
                // asking.
                if (dialogResult == MessageDialogResult.No)
                {
                    return;
                }
            }
             
            MarkPreviewCategoryInfo(currentInfo.CategoryInfo);
            var productDetail = IocApp.Get<IProductDetailViewModel>();
            // When the edit detail finishes, the delegate refreshes the list so that edited values
            // and filters show.
            ViewManager.ShowDetail(productDetail, DetailViewModelMode.Edit, currentInfo, delegate
            {
                _infoCollectionView.Refresh();
            });
        }

        #region 历史记录
        private void InitSublist()
        {
            // Each change of the current row reloads the supplier list and the purchase-order,
            // receiving, return and warehouse history panels for that row, passing false to each
            // loader.
            _infoCollectionView.CurrentChanged += delegate
            {
                InitSupplier(false);
                InitPurchaseOrderHis(false);
                InitReceiveHis(false);
                InitReturnedHis(false);
                InitWareHouseHis(false);
            };
            // When the screen is already active, the panels are loaded once now, so they do not
            // wait for the first change of the current row.
            if (IsActive)
            {
                InitSupplier(false);
                InitPurchaseOrderHis(false);
                InitReceiveHis(false);
                InitReturnedHis(false);
                InitWareHouseHis(false);
            }
            base.OnActivate();
        }
        #endregion
    }
}
