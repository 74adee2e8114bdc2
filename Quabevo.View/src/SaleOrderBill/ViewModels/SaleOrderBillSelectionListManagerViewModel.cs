/*
 * Backs a dialog for choosing sale order bills, adding single- or multi-select behaviour to the
 * bill list manager. Callers give the query and sort order through InitInfoCollectionView and may
 * store preselected bill numbers with InitDefaultSelectStates. After each load, PageChanged gets
 * the loaded items and then the stored bill numbers are applied to SelectedInfos. Select toggles
 * one bill by BillNo and reports the change through SelectedAction. SelectAll passes the items
 * that pass the current filter, together with IsAllSelected, to AllSelectedAction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows;

using Caliburn.Micro;

using Quabevo.Data.Service;
using Quabevo.Data.Entity;

using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Interface.Common;
using Quabevo.View.Interface.SaleOrderBill;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.SaleOrderBill.ViewModels
{
    internal class SaleOrderBillSelectionListManagerViewModel
        : SaleOrderBillListManagerViewModel, ISaleOrderBillSelectionListManagerViewModel
    {
        /// <summary>
        /// Holds the last predicate given to InfoCollectionViewFilter so SelectAll can apply the
        /// same test to Infos; null means every item counts.
        /// </summary>
        private Func<object, bool> _currentFilter;
        public SaleOrderBillSelectionListManagerViewModel() 
        {
            // The dialog title comes from the language resource key rather than a fixed string.
            this.DisplayName = GetLanguageValue("PleaseSelectSaleOrder");
        }

        public void InitInfoCollectionView(Func<ObservableCollection<SaleOrderBillInfo>> queryInfosAction, params Tuple<string, ListSortDirection>[] infosSortDescs)
        {
            base.InitInfoCollectionView(() => queryInfosAction(), infosSortDescs);
        }

        /// <summary>
        /// 指示该视图模型的容器视图模型
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel { get; set; }

        /// <summary>
        /// 选择模式
        /// </summary>
        public virtual SelectionMode SelectMode { get; set; }

        /// <summary>
        /// 指定视图->视图模型的方法
        /// 全选时产生的逻辑
        /// </summary>
        public Action<IList<SaleOrderBillInfo>, bool> AllSelectedAction { get; set; }

        /// <summary>
        /// 指定视图->视图模型的方法
        /// 选中有产生的逻辑
        /// </summary>
        public Action<SaleOrderBillInfo, ObservableCollection<SaleOrderBillInfo>> SelectedAction { get; set; }

        /// <summary>
        /// Bill numbers stored by InitDefaultSelectStates and applied again on every load, so the
        /// preselection survives reloads until it is replaced.
        /// </summary>
        private IList<string> _tempList;

        protected override void OnActivate()
        {
            base.OnActivate();
            // Clearing the filter key and search values on activation makes a reopened dialog
            // start without the previous search.
            _filterKey = null;
            this.ClearSearchListValue();
        }

        /// <summary>
        /// 页面内容改变时进行的操作
        /// </summary>
        public Action<IList<SaleOrderBillInfo>> PageChanged { get; set; }

        public override void LoadDataCompleted()
        {
            if (PageChanged != null && InfoCollectionView != null)
            {
                // PageChanged receives a new list of the source items, taken before default
                // selections are applied.
                PageChanged(InfoCollectionView.SourceCollection.Cast<SaleOrderBillInfo>().ToList());
            }
            // Runs before base.LoadDataCompleted, so the preselected items are already in
            // SelectedInfos when the base completion logic runs.
            SetDefaultSelectStates(_tempList);
            base.LoadDataCompleted();
        }

        public virtual void InitDefaultSelectStates(IList<string> list)
        {
            this._tempList = list;
        }

        /// <summary>
        /// 选中指定
        /// </summary>
        public void Select(SaleOrderBillInfo info)
        {
            // Matching is by BillNo, so another instance with the same number counts as selected.
            // Selecting bill A twice adds it and then removes it.
            var archiveInfoFound = SelectedInfos.FirstOrDefault(x => x.BillNo == info.BillNo);
            if (archiveInfoFound == null)
            {
                archiveInfoFound = info;
                // Clearing first in single mode keeps SelectedInfos at no more than one item.
                if (this.SelectMode == System.Windows.Controls.SelectionMode.Single)
                {
                    SelectedInfos.Clear();
                }
                SelectedInfos.Add(archiveInfoFound);
            }
            else
            {
                this.SelectedInfos.Remove(archiveInfoFound);
            }
            if (this.SelectedAction != null)
            {
                // When a bill is removed, the callback gets the instance that was stored in
                // SelectedInfos, not the one passed in.
                this.SelectedAction(archiveInfoFound, this.SelectedInfos);
            }
        }

        public void SelectAll()
        {
            List<object> list = new List<object>();
           
            list.AddRange(this.Infos);
            // The list is typed as object because the stored predicate takes object; the filtered
            // items are cast back to SaleOrderBillInfo.
            var selectedInfos = _currentFilter != null ? list.Where(_currentFilter).OfType<SaleOrderBillInfo>().ToList() : list.OfType<SaleOrderBillInfo>().ToList();
            if (this.AllSelectedAction != null)
            {
                // IsAllSelected is passed along so the callback can tell whether to select or
                // deselect the items.
                this.AllSelectedAction(selectedInfos.ToList(), this.IsAllSelected);
            }
        }

        public void ButtonDoubleClick(RoutedEventArgs e)
        {
            //不给其事件传递
            e.Handled = true;
        }

        public void Cancel()
        {
            this.TryClose();
        }

        public void SetDefaultSelectStates(IList<string> selectedBillNos)
        {
            if (selectedBillNos == null || selectedBillNos.Count == 0)
            {
                return;
            }
            // Both branches clear the selection first. Single mode keeps only the first item in
            // Infos whose BillNo is listed, while multiple mode keeps every match. Bill numbers
            // not found in Infos are ignored.
            if (this.SelectMode == System.Windows.Controls.SelectionMode.Single)
            {
                SelectedInfos.Clear();
                foreach (var item in Infos)
                {
                    if (selectedBillNos.Contains(item.BillNo))
                    {
                        SelectedInfos.Add(item);
                        break;
                    }
                }
            }
            else
            {
                SelectedInfos.Clear();
                foreach (var item in Infos)
                {
                    if (selectedBillNos.Contains(item.BillNo))
                    {
                        SelectedInfos.Add(item);
                    }
                }
            }
        }

        public virtual void SetFilter(int? deliveryState = null)
        {
            // Only stores the value in the base field; it has no effect until the base code reads
            // it.
            _filterDeliveryState = deliveryState;
        }

        public override void InfoCollectionViewFilter(Func<object, bool> func)
        {
            base.InfoCollectionViewFilter(func);
            // The predicate is recorded after the base applies it, for later use by SelectAll.
            _currentFilter = func;
        }
    }

    /// <summary>
    /// 指示该列表管理视图模型为多选模式
    /// </summary>
    internal class SaleOrderBillMultiSelectionListManagerViewModel
        : SaleOrderBillSelectionListManagerViewModel, ISaleOrderBillMultiSelectionListManagerViewModel
    {
        public override SelectionMode SelectMode
        {
            // Only the getter is overridden, so assigning SelectMode has no effect on what is read
            // back: it is always Multiple.
            get { return SelectionMode.Multiple; }
        }
    }

    /// <summary>
    /// 指示该列表管理视图模型为单选模式
    /// </summary>
    internal class SaleOrderBillSingleSelectionListManagerViewModel
        : SaleOrderBillSelectionListManagerViewModel, ISaleOrderBillSingleSelectionListManagerViewModel
    {
        public override SelectionMode SelectMode
        {
            // Likewise fixed: reading SelectMode always yields Single whatever was assigned.
            get { return SelectionMode.Single; }
        }
    }
}
