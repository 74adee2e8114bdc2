/*
 * Holds the product, product-category, purchase-order and sale-order selections that purchase
 * report screens use as query filters, and turns them into filter strings or product lists. Each
 * Open…ChildView method gets a picker view model from ClassFactory, pre-marks the current
 * selection, and hooks callbacks that write the user's picks back into the matching collection. It
 * then shows the picker through ContainerViewModel. Subclasses call the protected Get… methods
 * when they build a query. GetProdCondition and GetProdInfos also set _isNotSelectedProd, which
 * tells the caller whether the user chose no products and no categories at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.View.Interface;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.SaleOrderBill;
using Caliburn.Micro;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Quabevo.View.Report.ViewModels
{
    /// <summary>
    /// 采购查询View基类
    /// </summary>
    public abstract class PurchaseActiveReportViewModel : BaseActiveReportViewModel
    {
        /// <summary>
        /// 是否选择商品
        /// </summary>
        protected bool _isNotSelectedProd;

        /// <summary>
        /// 已选商品分类集合
        /// </summary>
        private ObservableCollection<ProdCategoryInfo> _selectedProdCategories;

        /// <summary>
        /// 已选商品分类集合
        /// </summary>
        public ObservableCollection<ProdCategoryInfo> SelectedProdCategories
        {
            get { return _selectedProdCategories; }
            set
            {
                // Replacing the whole collection raises change notification for the property
                // itself, so bindings pick up the new instance. Changes to items inside the
                // collection are reported by ObservableCollection on its own.
                _selectedProdCategories = value;
                NotifyOfPropertyChange(() => SelectedProdCategories);
            }
        }

        /// <summary>
        /// 已选商品集合
        /// </summary>
        private ObservableCollection<ProdInfo> _selectedProds;

        /// <summary>
        /// 已选商品集合
        /// </summary>
        public ObservableCollection<ProdInfo> SelectedProds
        {
            get { return _selectedProds; }
            set
            {
                _selectedProds = value;
                NotifyOfPropertyChange(() => SelectedProds);
            }
        } 

        /// <summary>
        /// 加载
        /// </summary>
        protected override void OnInitialize()
        {
            // The product and category collections are only created here. Most later methods call
            // Any() on them without a null check, so they rely on initialization having run first.
            base.OnInitialize();
            //加载已选商品集合
            SelectedProds = new ObservableCollection<ProdInfo>();
            //加载已选商品分类集合
            SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>();
        }
        /// <summary>
        /// 获取已选商品
        /// </summary>
        /// <returns>已选商品</returns>
        private ObservableCollection<ProdInfo> GetSelectionProds()
        {
            // Builds a category prefix from the first selected category only, then filters the
            // local prodInfos list by that prefix.
            IList<ProdInfo> prodInfos = new List<ProdInfo>();
            var filterCatCode = string.Empty;
            if (SelectedProdCategories != null && SelectedProdCategories.Any())
            {
                // Trailing zeros are stripped to get the significant part of the code. For
                // example, "010200" becomes "0102".
                var code = SelectedProdCategories.FirstOrDefault().CatCode.TrimEnd(new[] {'0'});
                if (code.Contains("other"))
                {
                    filterCatCode = "other";
                }
                else
                {
                    // An odd-length code gets one '0' added back so the prefix keeps an even
                    // length. For example, "011000" trims to "011", which becomes "0110", while
                    // "0102" stays as it is.
                    filterCatCode = code.Length%2==0?code:string.Format("{0}0", code);
                }
            }
            if (filterCatCode != string.Empty)
            {
                // The filter is applied only when a prefix was built, which means at least one
                // category is selected.
                prodInfos = prodInfos.Where(x => x.CatCode.StartsWith(filterCatCode)).ToList();
            }
            return new ObservableCollection<ProdInfo>(prodInfos);
        }

        /// <summary>
        /// 进入选择商品关系
        /// </summary>
        public void OpenProductSelectionChildView()
        {
            // This variant lets the user keep at most one product. The selection callback clears
            // SelectedProds before it handles the click.
            var viewModel = ClassFactory.GetInstance<IProductSingleSelectionListManagerViewModel>();

            viewModel.IsShowOperation = true;
            // Runs each time the picker loads a page, and ticks the rows whose UsingProdNo is
            // already selected, so the selection survives paging.
            viewModel.PageChanged = infos =>
            {
                foreach (var info in infos)
                {
                    if (SelectedProds.Any(x => x.UsingProdNo == info.UsingProdNo))
                    {
                        info.IsSelected = true;
                    }
                }
            };
            // Because of the Clear above, a ticked product becomes the only selection. Unticking
            // leaves the list empty.
            viewModel.SelectedAction = (prodinfo, _) =>
             {
                 SelectedProds.Clear();
                    if (prodinfo.IsSelected)
                    {
                        SelectedProds.Add(prodinfo);
                    }
                    else
                    {
                        var item = SelectedProds.FirstOrDefault(g => g.UsingProdNo ==prodinfo.UsingProdNo);
                        if (item != null)
                        {
                            SelectedProds.RemoveByCode(item);
                        }
                    }
                 
             };
            // Passes the UsingProdNos that are selected now, so the picker opens with them
            // pre-marked. A null SelectedProds is treated as nothing selected.
            viewModel.InitDefaultSelectStates(SelectedProds == null
                                               ? new List<string>()
                                               : SelectedProds.Select(c => c.UsingProdNo).ToList());

            // The picker is hosted in the container's selection area instead of a separate window.
            ContainerViewModel.ActivateItem2(viewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }

        /// <summary>
        /// 进入选择商品关系
        /// </summary>
        public void OpenMultiSelectionProductChildView2()
        {
            // Uses the single-selection picker type, but SelectedProds is not cleared, so every
            // click adds to the selection or removes from it.
            var viewModel = ClassFactory.GetInstance<IProductSingleSelectionListManagerViewModel>();

            viewModel.IsShowOperation = true;
            viewModel.PageChanged = infos =>
            {
                foreach (var info in infos.Where(info => SelectedProds.Any(x => x.UsingProdNo == info.UsingProdNo)))
                {
                    info.IsSelected = true;
                }
            };
            // Ticking appends the product. Unticking finds the entry with the same UsingProdNo and
            // removes it via RemoveByCode.
            viewModel.SelectedAction = (prodinfo, _) =>
            {
                if (prodinfo.IsSelected)
                {
                    SelectedProds.Add(prodinfo);
                }
                else
                {
                    var item = SelectedProds.FirstOrDefault(g => g.UsingProdNo == prodinfo.UsingProdNo);
                    if (item != null)
                    {
                        SelectedProds.RemoveByCode(item);
                    }
                }
            };
            viewModel.InitDefaultSelectStates(SelectedProds == null
                                               ? new List<string>()
                                               : SelectedProds.Select(c => c.UsingProdNo).ToList());

            ContainerViewModel.ActivateItem2(viewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }

        /// <summary>
        /// 进入选择商品关系
        /// </summary>
        public void OpenMultiSelectionProductChildView()
        {
            // The multi-selection picker also raises AllSelectedAction for select-all and
            // deselect-all, besides the per-row SelectedAction.
            var viewModel = ClassFactory.GetInstance<IProductMultiSelectionListManagerViewModel>();

            viewModel.IsShowOperation = true;
            viewModel.PageChanged = infos =>
            {
                foreach (var info in infos.Where(info => SelectedProds.Any(x => x.UsingProdNo == info.UsingProdNo)))
                {
                    info.IsSelected = true;
                }
            };
            // A null or empty batch is ignored, so the current selection stays as it is.
            viewModel.AllSelectedAction = (prodinfos, isAdd) =>
            {
                if (prodinfos == null || !prodinfos.Any())
                {
                    return;
                }

                // Select-all replaces the whole selection with the batch. Deselect-all removes
                // only the matching UsingProdNos. For example, with {A,B,C} selected, deselecting
                // {B,C,D} leaves {A}.
                var listProds = prodinfos as IList<ProdInfo>;
                if (isAdd)
                {
                    SelectedProds.Clear();
                    foreach (var prodInfo in listProds)
                    {
                        SelectedProds.Add(prodInfo);
                    }
                }
                else
                {
                    // Matching is by UsingProdNo rather than object identity, because the picker's
                    // row objects may be different instances from those held in SelectedProds.
                    var selectedNos = listProds.Select(x => x.UsingProdNo).ToList();
                    var removeProds = SelectedProds.Where(x => selectedNos.Contains(x.UsingProdNo)).ToList();
                    foreach (var itemInfo in removeProds)
                    {
                        SelectedProds.Remove(itemInfo);
                    }
                }
            }; 
            viewModel.SelectedAction = (prodinfo, _) =>
            {
                if (prodinfo.IsSelected)
                {
                    SelectedProds.Add(prodinfo);
                }
                else
                {
                    var item = SelectedProds.FirstOrDefault(g => g.UsingProdNo == prodinfo.UsingProdNo);
                    if (item != null)
                    {
                        SelectedProds.RemoveByCode(item);
                    }
                }
            };
            viewModel.InitDefaultSelectStates(SelectedProds == null
                                               ? new List<string>()
                                               : SelectedProds.Select(c => c.UsingProdNo).ToList());

            ContainerViewModel.ActivateItem2(viewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }

        /// <summary>
        /// 获取已选商品
        /// </summary>
        /// <returns>已选商品</returns>
        private ObservableCollection<ProdInfo> GetSearchedCatProds()
        {
            // Loads the full product list from IProdInfoService on every call. With no category
            // selected, that full list is returned unfiltered.
            var prods = new ObservableCollection<ProdInfo>(ClassFactory.GetInstance<IProdInfoService>().GetViewList());

            if (SelectedProdCategories.Any())
            {
                // Uses the same prefix rule as GetSelectionProds, and only the first selected
                // category. A code containing "other" is matched by the prefix "other".
                var catCode = SelectedProdCategories.FirstOrDefault().CatCode.TrimEnd(new[] {'0'});
                var filterCatCode = string.Empty;
                if (catCode.Contains("other"))
                {
                    filterCatCode = "other";
                }
                else
                {
                    filterCatCode = catCode.Length% 2==0?catCode:string.Format("{0}0", catCode);
                    
                }
                // Keeps the products whose CatCode starts with the prefix. For example, the prefix
                // "0110" matches "011001" but not "012001".
                return new ObservableCollection<ProdInfo>(prods.Where(x => x.CatCode.StartsWith(filterCatCode)));
            }
            return prods;
        }

        /// <summary>
        /// 获取查询所使用的商品
        /// </summary>
        /// <returns>查询所使用的商品</returns>
        protected string GetProdCondition()
        {
            // Starts empty, so with categories but no products the result depends only on the
            // category filter below.
            var prods = new ObservableCollection<ProdInfo>();

            // The flag is reset on every call. It ends up true only when neither a category nor a
            // product is selected.
            _isNotSelectedProd = false;
            if (!SelectedProdCategories.Any())
            {
                _isNotSelectedProd = !SelectedProds.Any();
            }
            else
            {
                //进行类型查询条件筛选
                prods = GetSearchedCatProds();
            }

            // Explicitly selected products take precedence over the category result, even when
            // categories are also selected.
            if (SelectedProds.Any())
            {
                prods = SelectedProds;
            }
            //拼接条件
            var condition = prods.Aggregate(string.Empty, (current, prodinfo) => current + "'" + (prodinfo.UsingProdNo ?? string.Empty).Replace("'", "''") + "',");
            // Each UsingProdNo is wrapped in single quotes, and any inner quote is doubled, with a
            // comma after each. The last comma is then cut off. For example, A1 and O'B give
            // 'A1','O''B'.
            if (condition.IsNotNullOrEmpty())
            {
                //去掉最后一个','
                condition = condition.Substring(0, condition.Length - 1);
            }
            // With nothing chosen an empty string is returned, so the caller adds no product filter
            // and every product is reported; chosen categories without products give the literal
            // '', which matches no product.
            return prods.Any() ? condition : (_isNotSelectedProd ? string.Empty : "''");
        }
        /// <summary>
        /// 获取查询所使用的商品(报表使用)
        /// </summary>
        /// <returns>查询所使用的商品</returns>
        protected string GetFilterProdNos()
        {
            //拼接条件
            var condition = SelectedProds.Aggregate(string.Empty, (current, prodinfo) => current + prodinfo.UsingProdNo + ",");
            if (condition.IsNotNullOrEmpty())
            {
                //去掉最后一个','
                condition = condition.Substring(0, condition.Length - 1);
            }
            // Returns the raw UsingProdNos joined with commas and no quoting, such as A1,B2. When
            // no product is selected, it returns an empty string.
            return condition;
        }
        /// <summary>
        /// 获取查询所使用的商品分类(报表使用)
        /// </summary>
        /// <returns>查询所使用的商品分类</returns>
        protected string GetFilterProdCatCodes()
        {
            //拼接条件
            var condition = SelectedProdCategories.Aggregate(string.Empty, (current, catInfo) => current + catInfo.CatCode + ",");
            // Joins the CatCode of every selected category, unlike the prefix filters, which use
            // only the first one.
            if (condition.IsNotNullOrEmpty())
            {
                //去掉最后一个','
                condition = condition.Substring(0, condition.Length - 1);
            }
            return condition;
        }

        /// <summary>
        /// 获取查询所使用的商品集合
        /// </summary>
        /// <returns>查询所使用的商品集合</returns>
        protected IList<ProdInfo> GetProdInfos()
        {
            // Resets the shared flag on every call, so the value a caller reads reflects only this
            // call.
            _isNotSelectedProd = false;
            // Explicit products win, and the product service is not queried in that case.
            if (SelectedProds.Any())
            {
                return SelectedProds.ToList();
            }
            // With no products and no categories, the flag is set. The full product list from
            // GetSearchedCatProds is still returned.
            if (!SelectedProdCategories.Any())
            {
                _isNotSelectedProd = true;
            }
            return GetSearchedCatProds();
        }

        /// <summary>
        /// 移除已选商品
        /// </summary>
        /// <param name="info">商品信息</param>
        public void RemoveProd(ProdInfo info)
        {
            //移除商品
            _selectedProds.Remove(info);
        }

        /// <summary>
        /// 进入选择商品分类
        /// </summary>
        public void OpenProdCategorySelectionChildView()
        {
            // The category picker runs as a child window of this view model instead of in the
            // container's selection area.
            var viewModel = ClassFactory.GetInstance<IProdCategorysWindowViewModel>();
            //将字view隐藏
            DeactivateItem(viewModel, false);
            //初始化ProdCategoryInfo信息
            viewModel.InitInfoCollectionView(null, x =>
            {
                //将字view关闭
                CloseChildView();
                // The child view is closed before the result is checked, so cancelling or
                // returning nothing still closes it and leaves the selection unchanged.
                if (x == null)
                {
                    return;
                }
                // Only a result that is an IList<ProdCategoryInfo> is accepted. When it is, the
                // categories are replaced and the selected products are discarded, so the query
                // falls back to filtering by category.
                var catInfos = x as IList<ProdCategoryInfo>;
                if (catInfos == null)
                {
                    return;
                }
                //将获取的商品分类集合传递给选择的商品分类集合
                SelectedProdCategories = catInfos.ToObservableCollection();
                //清空商品信息
                SelectedProds = new ObservableCollection<ProdInfo>();
            });
            //设置控件的窗口状态
            ActivateItem(viewModel);
            // _childView is set by the base class. Its state is changed here, after ActivateItem
            // has run.
            _childView.WindowState = ChildViewState.Maximize;
        }

        /// <summary>
        /// 移除已选商品分类
        /// </summary>
        /// <param name="info">商品分类信息</param>
        public void RemoveProdCategory(ProdCategoryInfo info)
        {
            // Clears IsSelected before removal so the same object shows as unticked if it appears
            // in the picker again.
            info.IsSelected = false;
            _selectedProdCategories.Remove(info);
        }

        private ObservableCollection<Quabevo.Data.Entity.PurchaseOrderBillInfo> _selectedOrders;
        /// <summary>
        /// 已选采购单据
        /// </summary>
        public ObservableCollection<PurchaseOrderBillInfo> SelectedOrders
        {
            // Created lazily on first read, so the getter never returns null even when no orders
            // were ever chosen.
            get { return _selectedOrders ?? (_selectedOrders = new ObservableCollection<PurchaseOrderBillInfo>()); }
            set
            {
                _selectedOrders = value;
                NotifyOfPropertyChange(() => SelectedOrders);
            }
        }

        /// <summary>
        /// 获取已选采购单号
        /// </summary>
        /// <returns>已选采购单号</returns>
        protected IList<string> GetSelectedBillNos(ObservableCollection<PurchaseOrderBillInfo> billInfos)
        {
            // Returns the bill numbers of SelectedOrders, skipping blank or whitespace-only ones.
            // It does not use billInfos.
            return (SelectedOrders.Where(c => !string.IsNullOrWhiteSpace(c.BillNo))).Select(c => c.BillNo).ToList();
        }

        /// <summary>
        /// 单选
        /// </summary>
        public void OpenSingleSelectionOrderChildView()
        {
            // An empty local collection is supplied as the picker's data source, together with a
            // sort order of PurchaseOrderDate newest first and then AddedTime newest first.
            var bills = new ObservableCollection<PurchaseOrderBillInfo>();
            var viewModel = ClassFactory.GetInstance<IPurchaseOrderBillSingleSelectionListManagerViewModel>();
            viewModel.InitInfoCollectionView( () => bills, new Tuple<string, ListSortDirection>("PurchaseOrderDate", ListSortDirection.Descending),
                               new Tuple<string, ListSortDirection>("AddedTime", ListSortDirection.Descending));
            // Each click replaces the selection with at most one order, then closes the picker.
            viewModel.SelectedAction = (billInfo, selectedInfos) =>
                {
                    SelectedOrders.Clear();
                    if (billInfo.IsSelected)
                    {
                        SelectedOrders.Add(billInfo);
                    }
                    viewModel.TryClose();
                };
            // Pre-marks the bill numbers that are now in SelectedOrders.
            viewModel.InitDefaultSelectStates(GetSelectedBillNos(bills));
            //打开子窗口
            ContainerViewModel.ActivateItem2(viewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }


        /// <summary>
        /// 多选
        /// </summary>
        public void OpenMultiSelectionOrderChildView()
        {
            var viewModel = ClassFactory.GetInstance<IPurchaseOrderBillMultiSelectionListManagerViewModel>();
            // Ticks the rows of each newly loaded page whose BillNo is already in SelectedOrders.
            viewModel.PageChanged = infos =>
                {
                    foreach (var info in infos)
                    {
                        // Copies the loop variable before the lambda captures it, so each Any()
                        // check compares against the current row.
                        var info1 = info;
                        if (SelectedOrders.Any(x => x.BillNo == info1.BillNo))
                        {
                            info.IsSelected = true;
                        }
                    }
                };
            // A null batch is ignored. Select-all replaces SelectedOrders with the batch, and
            // deselect-all removes the orders with matching BillNos.
            viewModel.AllSelectedAction = (billInfos, isAdd) =>
                {
                    var infos = billInfos;
                    if (infos == null)
                    {
                        return;
                    }
                    if (isAdd)
                    {
                        SelectedOrders.Clear();
                        foreach (var infoItem in infos)
                        {
                            SelectedOrders.Add(infoItem);
                        }
                    }
                    else
                    {
                        var selectedNos = infos.Select(x => x.BillNo).ToList();
                        var removeBillInfos = SelectedOrders.Where(x => selectedNos.Contains(x.BillNo)).ToList();
                        foreach (var itemInfo in removeBillInfos)
                        {
                            SelectedOrders.Remove(itemInfo);
                        }
                    }
                };
            // Per-row ticks add the row's object. Unticks remove it via RemoveByCode.
            viewModel.SelectedAction = (billInfo, selectedInfos) =>
                {
                    if (billInfo.IsSelected)
                    {
                        SelectedOrders.Add(billInfo);
                    }
                    else
                    {
                        SelectedOrders.RemoveByCode(billInfo);
                    }
                };
            viewModel.InitDefaultSelectStates(GetSelectedBillNos(SelectedOrders));
            //打开子窗口
            ContainerViewModel.ActivateItem2(viewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }

        /// <summary>
        /// 移除已选采购单
        /// </summary>
        /// <param name="info">采购单信息</param>
        public void RemoveOrder(PurchaseOrderBillInfo info)
        {
            if (SelectedOrders != null)
            {
                SelectedOrders.Remove(info);
            }
        }

        /// <summary>
        /// 获取查询所使用的采购单
        /// </summary>
        /// <returns>查询所使用的采购单</returns>
        protected string GetOrderCondition()
        {
            // Returns an empty string when no order is chosen, so the caller can skip the order
            // filter.
            if (SelectedOrders == null || SelectedOrders.Count <= 0)
                return string.Empty;

            string condition = string.Empty;
            // Quotes each BillNo and doubles any inner single quotes, then cuts the trailing
            // comma. For example, P001 and P002 give 'P001','P002'.
            condition = SelectedOrders.Aggregate(condition,
                                                        (current, orderInfo) =>
                                                        current + "'" + (orderInfo.BillNo ?? string.Empty).Replace("'", "''") + "',");
            if (condition.IsNotNullOrEmpty())
            {
                condition = condition.Substring(0, condition.Length - 1);
            }
            return condition;
        }
        /// <summary>
        /// 获取查询所使用的采购单编号(报表使用)
        /// </summary>
        /// <returns>查询所使用的采购单编号</returns>
        protected string GetFilterPurchaseOrderNos()
        {
            if (SelectedOrders == null || SelectedOrders.Count <= 0)
                return string.Empty;

            // Joins the raw BillNos, and every number is followed by a comma, including the last
            // one. For example, P001 and P002 give P001,P002,.
            return SelectedOrders.Aggregate(string.Empty,
                                                        (current, orderInfo) =>
                                                        current + orderInfo.BillNo + ",");

        }
        private ObservableCollection<SaleOrderBillInfo> _selectedSaleOrders;
        /// <summary>
        /// 已选销售单据
        /// </summary>
        public ObservableCollection<SaleOrderBillInfo> SelectedSaleOrders
        {
            // Lazily created like SelectedOrders, so reads never see null.
            get { return _selectedSaleOrders ?? (_selectedSaleOrders = new ObservableCollection<SaleOrderBillInfo>()); }
            set
            {
                _selectedSaleOrders = value;
                NotifyOfPropertyChange(() => SelectedSaleOrders);
            }
        }

        /// <summary>
        /// 获取已选销售单号
        /// </summary>
        /// <returns>已选销售单号</returns>
        protected IList<string> GetSelectedSaleBillNos(ObservableCollection<SaleOrderBillInfo> billInfos)
        {
            // Returns the non-blank BillNos of SelectedSaleOrders. It does not use billInfos.
            return (SelectedSaleOrders.Where(c => !string.IsNullOrWhiteSpace(c.BillNo))).Select(c => c.BillNo).ToList();
        }

        /// <summary>
        /// 单选
        /// </summary>
        [CheckWebCustomProp]
        public void OpenSingleSelectionSaleOrderChildView()
        {
            // Mirrors the purchase-order single picker. It sorts by SaleOrderDate and then
            // AddedTime, both newest first, and keeps at most one sale order.
            var bills = new ObservableCollection<SaleOrderBillInfo>();
            var viewModel = ClassFactory.GetInstance<ISaleOrderBillSingleSelectionListManagerViewModel>();
            viewModel.InitInfoCollectionView( () => bills, new Tuple<string, ListSortDirection>("SaleOrderDate", ListSortDirection.Descending),
                               new Tuple<string, ListSortDirection>("AddedTime", ListSortDirection.Descending));
            viewModel.SelectedAction = (billInfo, selectedInfos) =>
            {
                SelectedSaleOrders.Clear();
                if (billInfo.IsSelected)
                {
                    SelectedSaleOrders.Add(billInfo);
                }
                viewModel.TryClose();
            };
            viewModel.InitDefaultSelectStates(GetSelectedSaleBillNos(bills));
            // The current sale-order numbers are passed to both InitDefaultSelectStates and
            // SetDefaultSelectStates.
            viewModel.SetDefaultSelectStates(GetSelectedSaleBillNos(bills));
            //打开子窗口
            ContainerViewModel.ActivateItem2(viewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }


        /// <summary>
        /// 多选
        /// </summary>
        [CheckWebCustomProp]
        public void OpenMultiSelectionSaleOrderChildView()
        {
            var viewModel = ClassFactory.GetInstance<ISaleOrderBillMultiSelectionListManagerViewModel>();
            viewModel.PageChanged = infos =>
            {
                foreach (var info in infos)
                {
                    var info1 = info;
                    if (SelectedSaleOrders.Any(x => x.BillNo == info1.BillNo))
                    {
                        info.IsSelected = true;
                    }
                }
            };
            // Same batch handling as for purchase orders. A null batch is ignored, select-all
            // replaces the selection, and deselect-all removes the orders with matching BillNos.
            viewModel.AllSelectedAction = (billInfos, isAdd) =>
            {
                var infos = billInfos;
                if (infos == null)
                {
                    return;
                }
                if (isAdd)
                {
                    SelectedSaleOrders.Clear();
                    foreach (var infoItem in infos)
                    {
                        SelectedSaleOrders.Add(infoItem);
                    }
                }
                else
                {
                    var selectedNos = infos.Select(x => x.BillNo).ToList();
                    var removeBillInfos = SelectedSaleOrders.Where(x => selectedNos.Contains(x.BillNo)).ToList();
                    foreach (var itemInfo in removeBillInfos)
                    {
                        SelectedSaleOrders.Remove(itemInfo);
                    }
                }
            };
            viewModel.SelectedAction = (billInfo, selectedInfos) =>
            {
                if (billInfo.IsSelected)
                {
                    SelectedSaleOrders.Add(billInfo);
                }
                else
                {
                    SelectedSaleOrders.RemoveByCode(billInfo);
                }
            };
            viewModel.InitDefaultSelectStates(GetSelectedSaleBillNos(SelectedSaleOrders));
            //打开子窗口
            ContainerViewModel.ActivateItem2(viewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }

        /// <summary>
        /// 移除已选销售单
        /// </summary>
        /// <param name="info">销售单信息</param>
        public void RemoveSaleOrder(SaleOrderBillInfo info)
        {
            if (SelectedSaleOrders != null)
            {
                SelectedSaleOrders.Remove(info);
            }
        }

        /// <summary>
        /// 获取查询所使用的销售单编号(报表使用)
        /// </summary>
        /// <returns>查询所使用的销售单编号</returns>
        protected string GetFilterSaleOrderNos()
        {
            if (SelectedSaleOrders == null || SelectedSaleOrders.Count <= 0)
                return string.Empty;

            // Joins the raw BillNos, and every number is followed by a comma, including the last
            // one. It returns an empty string when nothing is selected.
            return SelectedSaleOrders.Aggregate(string.Empty,
                                                        (current, orderInfo) =>
                                                        current + orderInfo.BillNo + ",");

        }
        /// <summary>
        /// 构造PurchaseActiveReportViewModel
        /// </summary>
        protected PurchaseActiveReportViewModel() { }
    }
}
