/*
 * Supplier picker that, on each activation, sorts the shared collection view by supplier number
 * and reloads it through the inherited refresh. That refresh reloads from the cache and calls this
 * class's FilterInfos override. Confirming passes the current supplier to SelectedAction. Every
 * filter installed through InfoCollectionViewFilter is also kept in CurrentFilter, so SelectAll
 * can hand the visible suppliers that are not yet bill-selected to SelectAllAction.
 */
using Quabevo.Core.Container;
using Quabevo.Data.Service;
using Caliburn.Micro;
using System;
using System.ComponentModel;
using Quabevo.View.Interface;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.View.Interface.Supplier;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Supplier.ViewModels
{
    internal class AvailableSupplierSelectionViewModel : SupplierInfoMultiSelectionListManagerViewModel,
       IAvailableSupplierSelectionViewModel
    {
        protected ISupplierInfoService supplierInfoService;
        protected IProdInfoService prodInfoService;

        /// <summary>
        /// Both services go to the base constructor, which stores them in its own fields; the
        /// supplier service is also kept here in supplierInfoService.
        /// </summary>
        public AvailableSupplierSelectionViewModel(ISupplierInfoService supplierRepository, ISysAdminParamService SysAdminParamRepository)
            : base(supplierRepository, SysAdminParamRepository)
        {
            supplierInfoService = supplierRepository;
        }
        public void LoadData()
        {

            if (InfoCollectionView != null)
            {
                // The sort is added before the inherited refresh, so the reloaded rows are listed
                // from the highest SupplierNo down.
                InfoCollectionView.SortDescriptions.Add(new SortDescription(nameof(SupplierInfo.SupplierNo),
                ListSortDirection.Descending));//指定排序
                InfoCollectionView.Refresh();
            }
            // Runs the search view model's RefreshData. Because the list-manager constructor sets
            // IsDisplayNewButton, this rebuilds the view from Cache<SupplierInfo>.GetAll() and
            // then calls FilterInfos, which resolves to the override below.
            base.RefreshData();
        }


        #region 窗体基类方法

        public void ConfirmSelected()
        {
            SelectedAction(GetCurrentInfo());
        }


        public void ButtonDoubleClick(RoutedEventArgs e)
        {
            // Marking the routed event handled stops the double-click from bubbling to handlers
            // further up the visual tree.
            e.Handled = true;
        }

        #endregion


        #region 处理事件

        public override void InfoCollectionViewFilter(Func<object, bool> func)
        {
            base.InfoCollectionViewFilter(func);
            // Stored after the base has applied it. A null passed in, as New() does after a save,
            // sets CurrentFilter to null, so SelectAll then considers every loaded supplier.
            CurrentFilter = func;
        }

        public Func<object, bool> CurrentFilter { get; private set; }

        /// <summary>
        /// <para>全选</para>
        /// <para>完成影响编辑预览窗口的选表窗口</para>
        /// </summary>
        public Action<IList<SupplierInfo>> SelectAllAction { get; set; }

        /// <summary>
        /// Example: 5 loaded suppliers, 3 pass CurrentFilter and 1 of those is already
        /// IsBillSelected, so SelectAllAction receives 2; with no filter all 5 are checked for
        /// IsBillSelected.
        /// </summary>
        public void SelectAll()
        {
            var supplierInfos = new List<SupplierInfo>();
            supplierInfos.AddRange(Infos);
            var filterInfos = CurrentFilter != null
                ? supplierInfos.Where(CurrentFilter).OfType<SupplierInfo>().ToList()
                : supplierInfos.OfType<SupplierInfo>().ToList();
            SelectAllAction?.Invoke(filterInfos.Where(x => !x.IsBillSelected).ToList());
        }
        #endregion

        #region 查询

        /// <summary>
        /// Installs the same predicate as the search base class but does not call base.FilterInfos.
        /// A non-Return key, a missing view or a search already running returns early.
        /// </summary>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            if ((e != null && e.Key != Key.Return) || InfoCollectionView == null)
            {
                return;
            }

            if (_isStartedSearchInfos)
            {
                return;
            }

            _isStartedSearchInfos = true;

            // Snapshots SearchList into UsingSearchList before the predicate is installed.
            UsingSearchList = SearchList.ToDictionary(searchItem => searchItem.Key, searchItem => searchItem.Value);

            InfoCollectionViewFilter(p => p.SaftyGetProperty((SupplierInfo info) =>


                                                             (!GetUsingSearchValue(FilterSupplier).IsNotNullOrEmpty() ||
                                                                (info.SupplierName.CompareContains(
                                                                    GetUsingSearchValue(FilterSupplier)) ||
                                                                 info.ContacterName.CompareContains(
                                                                     GetUsingSearchValue(FilterSupplier)) ||
                                                                 info.ContacterTelNo.CompareContains(
                                                                     GetUsingSearchValue(FilterSupplier)))) // 模糊查询，供应商名称，联系人，联系人电话

                && (!GetUsingSearchValue(FilterRelatedFiltered).IsNotNullOrEmpty() || !ValueReleted.Equals(GetUsingSearchValue(FilterRelatedFiltered)) || _funcInfoCollectionFilterMember == null || _funcInfoCollectionFilterMember(p)) //判断过滤物品相关联的供应商

                && (LeftFilterKey == MenuAllGroup || true) // 左侧dap菜单栏,消除警告

                                ));
            // Cleared only after the filter has been installed, so a FilterInfos call made while
            // it is being applied returns at the guard above.
            _isStartedSearchInfos = false;
        }
        #endregion

        #region 界面事件

        protected override void OnActivate()
        {
            base.OnActivate();
            LoadData();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
        }
        #endregion
    }
}
