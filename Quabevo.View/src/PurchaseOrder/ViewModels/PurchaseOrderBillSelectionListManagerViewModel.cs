/*
 * Drives a selection list of purchase order bills on top of the base list manager, tracking chosen
 * bills in SelectedInfos by bill number. Callers set SelectMode and the callbacks, and may pass
 * bill numbers to InitDefaultSelectStates. Each completed data load hands the page contents to
 * PageChanged and reapplies those numbers as the selection. Select toggles one bill and reports
 * through SelectedAction, while SelectAll passes the currently filtered bills and IsAllSelected to
 * AllSelectedAction without changing SelectedInfos itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface;
using Quabevo.View.Interface;
using Quabevo.View.Interface.PurchaseOrderBill;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    internal class PurchaseOrderBillSelectionListManagerViewModel :
        PurchaseOrderBillListManagerViewModel,
        IPurchaseOrderBillSelectionListManagerViewModel
    {
        /// <summary>
        /// Last filter given to InfoCollectionViewFilter. When it is null, SelectAll uses every
        /// bill in Infos.
        /// </summary>
        private Func<object, bool> _currentFilter;
        /// <summary>
        /// Bill numbers from InitDefaultSelectStates are reapplied on every LoadDataCompleted, so
        /// the default selection is restored after each reload.
        /// </summary>
        private IList<string> _tempList;

        public PurchaseOrderBillSelectionListManagerViewModel()
        {
            DisplayName = GetLanguageValue("PleaseChoose");
        }

        public override IContainerManagerViewModel ContainerViewModel { get; set; }

        public virtual SelectionMode SelectMode { get; set; }

        public Action<IList<PurchaseOrderBillInfo>, bool> AllSelectedAction { get; set; }

        public Action<PurchaseOrderBillInfo, ObservableCollection<PurchaseOrderBillInfo>> SelectedAction { get; set; }

        public void InitInfoCollectionView(Func<ObservableCollection<PurchaseOrderBillInfo>> queryInfosAction,
            params Tuple<string, ListSortDirection>[] infosSortDescs)
        {
            // A null factory returns without initializing the view.
            if (queryInfosAction == null) return;
            InitInfoCollectionView(queryInfosAction(), infosSortDescs);
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Discards the previous search key and search values on each activation.
            _filterKey = null;
            ClearSearchListValue();
        }

        public Action<IList<PurchaseOrderBillInfo>> PageChanged { get; set; }

        public override void LoadDataCompleted()
        {
            if (PageChanged != null && InfoCollectionView != null)
            {
                PageChanged.Invoke(InfoCollectionView.SourceCollection.Cast<PurchaseOrderBillInfo>().ToList());
            }

            // Runs before base.LoadDataCompleted, so the default selection is already in place
            // when the base completion logic runs.
            SetDefaultSelectStates(_tempList);

            base.LoadDataCompleted();
        }

        /// <summary>
        ///     初始化默认选中状态集合
        /// </summary>
        /// <param name="list"></param>
        public virtual void InitDefaultSelectStates(IList<string> list)
        {
            _tempList = list;
        }

        public override void InfoCollectionViewFilter(Func<object, bool> func)
        {
            base.InfoCollectionViewFilter(func);
            _currentFilter = func;
        }

        public void Select(PurchaseOrderBillInfo info)
        {
            // 判断该单据是否已经选择
            var selectedInfo = SelectedInfos.FirstOrDefault(x => x.BillNo == info.BillNo);

            // Matching is by BillNo, so a different instance with an already selected number acts
            // as a toggle and removes the stored one.
            if (selectedInfo == null)
            {
                selectedInfo = info;

                // In Single mode the earlier choice is dropped, so at most one bill stays
                // selected.
                if (SelectMode == SelectionMode.Single)
                    SelectedInfos.Clear();

                SelectedInfos.Add(selectedInfo);
            }
            else
            {
                SelectedInfos.Remove(selectedInfo);
            }

            // Fires after both adding and removing. When removing, the info passed is the stored
            // instance, not the argument.
            SelectedAction.Invoke(selectedInfo, SelectedInfos);
        }

        public void SelectAll()
        {
            var allInfos = new List<PurchaseOrderBillInfo>();
            allInfos.AddRange(Infos);

            var currentInfos = _currentFilter != null
                ? allInfos.Where(_currentFilter).OfType<PurchaseOrderBillInfo>().ToList()
                : allInfos.OfType<PurchaseOrderBillInfo>().ToList();

            if (AllSelectedAction != null)
            {
                AllSelectedAction.Invoke(currentInfos.ToList(), IsAllSelected);
            }
        }

        public void ButtonDoubleClick(RoutedEventArgs e)
        {
            // Marks the double-click as handled so it does not route further up the element tree.
            e.Handled = true;
        }

        /// <summary>
        ///     取消选择
        /// </summary>
        public void Cancel()
        {
            TryClose();
        }

        public void SetDefaultSelectStates(IList<string> selectedBillNos)
        {
            // A null or empty list leaves the current selection untouched.
            if (selectedBillNos == null || selectedBillNos.Count == 0)
                return;

            // Example: with numbers {A, C} and Infos A, B, C, Single mode selects only A, the
            // first match in Infos order, while multiple mode selects both A and C.
            if (SelectMode == SelectionMode.Single)
            {
                SelectedInfos.Clear();

                foreach (var info in Infos)
                {
                    if (selectedBillNos.Contains(info.BillNo))
                    {
                        SelectedInfos.Add(info);
                        break;
                    }
                }
            }
            else
            {
                SelectedInfos.Clear();

                foreach (var info in Infos)
                {
                    if (selectedBillNos.Contains(info.BillNo))
                    {
                        SelectedInfos.Add(info);
                    }
                }
            }
        }
    }
}
