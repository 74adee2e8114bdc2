/*
 * Provides the customer-picking view models for a list screen: an abstract base plus
 * single-selection, multi-selection and shared multi-selection variants. A caller may store
 * preselected customer numbers with InitDefaultSelectStates before data arrives. When loading
 * finishes, LoadDataCompleted reports the page to PageChanged and then hands those numbers to the
 * variant's SetDefaultSelectStates. InitInfoCollectionView builds the sorted default collection
 * view over the queried customers, and InfoCollectionViewFilter remembers the active filter so
 * SelectAll covers only the rows that currently pass it. Select toggles one customer in
 * SelectedInfos by CustomerNo and reports the change through SelectedAction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity;
using Quabevo.View.Interface;

namespace Quabevo.View.Customer.ViewModels
{
    internal abstract class CustomerSelectionViewListManagerViewModel : CustomerListManagerViewModel, ICustomerSelectionListManagerViewModel
    {
        #region Overriding
        /// <summary>
        /// Customer numbers held between InitDefaultSelectStates and LoadDataCompleted, because
        /// Infos is not yet filled when the preselection is supplied.
        /// </summary>
        IList<string> _tempList;
        public override string DisplayName { get { return LanguageReader.GetValue("PleaseSelectCustomer"); } }
        /// <summary>
        /// Called from LoadDataCompleted once Infos holds the loaded customers; each subclass
        /// decides how the held numbers map onto SelectedInfos.
        /// </summary>
        public abstract void SetDefaultSelectStates(IList<string> selectedNos);


        public System.Windows.Controls.SelectionMode SelectMode { get; set; }
        public Action<CustomerInfo, ObservableCollection<CustomerInfo>> SelectedAction { get; set; }
        public Action<IList<CustomerInfo>> PageChanged { get; set; }


        public override void LoadDataCompleted()
        {
            if (PageChanged != null && InfoCollectionView != null)
            {
                // Passes the view's SourceCollection, which is the whole queried collection with
                // no view filter applied, copied into a new list.
                PageChanged(InfoCollectionView.SourceCollection.Cast<CustomerInfo>().ToList());
            }
            // If InitDefaultSelectStates was never called this passes null; the multi-selection
            // override then leaves no customer selected.
            SetDefaultSelectStates(_tempList);
            base.LoadDataCompleted();
        }

        /// <summary>
        /// 初始化选择状态(数据还未加载)方法
        /// </summary>
        /// <param name="list"></param>
        public virtual void InitDefaultSelectStates(IList<string> list)
        {
            _tempList = list; //_tempList将在数据加载后由SetDefaultSelectStates(_tempList)调用
        }

        protected Func<object, bool> CurrentFilter { get; set; }//用于全选时筛选记录 

        /// <summary>
        /// 初始化客户数据显示集合方法
        /// </summary>
        /// <param name="queryInfosAction"></param>
        /// <param name="infosSortDescs"></param>
        public virtual void InitInfoCollectionView(Func<ObservableCollection<CustomerInfo>> queryInfosAction, params Tuple<string, ListSortDirection>[] infosSortDescs)
        {
            // With no query delegate the previous InfoCollectionView is left as it was.
            if (queryInfosAction == null) return;
            var ds = queryInfosAction();

            // GetDefaultView returns the view WPF shares for this collection, so controls bound
            // directly to the same collection see the same sorting and current item.
            InfoCollectionView = CollectionViewSource.GetDefaultView(ds);
            if (InfoCollectionView == null) return;

            // Sort descriptions apply in array order, so each later tuple only breaks ties left by
            // the earlier ones; a final CustomerNo entry, for example, orders customers that are
            // equal on every earlier key.
            if (infosSortDescs != null)
                foreach (var infosSortDesc in infosSortDescs)
                    InfoCollectionView.SortDescriptions.Add(new SortDescription(infosSortDesc.Item1, infosSortDesc.Item2));
            if (Infos.Any())
            {
                // Clears the current item so no row starts out as the view's current position, and
                // Refresh then re-applies the sorting.
                InfoCollectionView.MoveCurrentTo(null);
                InfoCollectionView.Refresh();
            }
        }


        public override void InfoCollectionViewFilter(Func<object, bool> func)
        {
            base.InfoCollectionViewFilter(func);
            // Stored after the base applies the filter so that SelectAll can run the same
            // predicate over Infos.
            this.CurrentFilter = func;
        }
        #endregion

        #region ICustomerSelectionListManagerViewModel Members

        public void Cancel()
        {
            TryClose();
        }
        public void ButtonDoubleClick(RoutedEventArgs e)
        {
            // Marking the routed event handled keeps handlers on enclosing elements from reacting
            // to the same double-click.
            e.Handled = true;
        }

        #endregion
    }
    internal class CustomerSingleSelectionListManagerViewModel : CustomerSelectionViewListManagerViewModel, ICustomerSingleSelectionListManagerViewModel
    {
        public CustomerSingleSelectionListManagerViewModel()
        {
            SelectMode = System.Windows.Controls.SelectionMode.Single;
        }

        /// <summary>
        /// Empty: the single-selection variant ignores preselected customer numbers, so
        /// SelectedInfos keeps whatever it already held.
        /// </summary>
        public override void SetDefaultSelectStates(IList<string> selectedNos)
        {
        }
        #region ICustomerSingleSelectionListManagerViewModel Members

        public void Select(CustomerInfo info)
        {
            // Matches by CustomerNo rather than by reference, so a different CustomerInfo instance
            // for an already selected customer still counts as selected and toggles it off.
            var selectInfo = SelectedInfos.FirstOrDefault(x => x.CustomerNo == info.CustomerNo);
            if (selectInfo == null)
            {
                selectInfo = info;
                // In single mode a new pick replaces the previous one; selecting B while A is
                // selected leaves only B.
                if (SelectMode == System.Windows.Controls.SelectionMode.Single)
                    SelectedInfos.Clear();
                SelectedInfos.Add(selectInfo);
            }
            else
                SelectedInfos.Remove(selectInfo);
            // SelectedAction is invoked without a null check, so it must be assigned before Select
            // is used.
            SelectedAction(selectInfo, SelectedInfos);
        }

        public Action<IList<CustomerInfo>, bool> AllSelectedAction { get; set; }

        public void SelectAll()
        {
            List<CustomerInfo> list = new List<CustomerInfo>();
            list.AddRange(Infos);
            // Copies Infos and, when a filter is active, keeps only the customers passing it; a
            // filter matching 2 of 5 customers yields a 2-item list. IsAllSelected is forwarded
            // with the list so the callback can tell whether to select or clear them.
            var selectedInfos = CurrentFilter != null ? list.Where(CurrentFilter).OfType<CustomerInfo>().ToList() : list.OfType<CustomerInfo>().ToList();
            if (AllSelectedAction != null)
                AllSelectedAction(selectedInfos.ToList(), IsAllSelected);
        }
        #endregion
    }

    internal class CustomerMultiSelectionListManagerViewModel : CustomerSelectionViewListManagerViewModel, ICustomerMultiSelectionListManagerViewModel
    {
        public CustomerMultiSelectionListManagerViewModel()
        {
            SelectMode = System.Windows.Controls.SelectionMode.Multiple;
        }

        /// <summary>
        /// Rebuilds SelectedInfos from scratch: with selectedNos {A, C} and Infos holding A and B,
        /// only A ends up selected, and numbers absent from Infos are dropped.
        /// </summary>
        public override void SetDefaultSelectStates(IList<string> selectedNos)
        {
            SelectedInfos.Clear();
            foreach (var info in Infos)
            {
                if (selectedNos != null && selectedNos.Contains(info.CustomerNo))
                {
                    SelectedInfos.Add(info);
                }
            }
        }
        #region ICustomerMultiSelectionListManagerViewModel Members

        public void Select(CustomerInfo info)
        {
            var selectInfo = SelectedInfos.FirstOrDefault(x => x.CustomerNo == info.CustomerNo);
            if (selectInfo == null)
            {
                selectInfo = info;
                // The constructor sets SelectMode to Multiple, so each pick is added alongside
                // earlier ones unless SelectMode is later reassigned to Single.
                if (SelectMode == System.Windows.Controls.SelectionMode.Single)
                    SelectedInfos.Clear();
                SelectedInfos.Add(selectInfo);
            }
            else
                SelectedInfos.Remove(selectInfo);
            SelectedAction(selectInfo, SelectedInfos);
        }

        public Action<IList<CustomerInfo>, bool> AllSelectedAction { get; set; }
        public void SelectAll()
        {
            List<CustomerInfo> list = new List<CustomerInfo>();
            list.AddRange(Infos);
            // Uses the same filtered select-all as the single variant: Infos narrowed by
            // CurrentFilter, or all of Infos when no filter has been set.
            var selectedInfos = CurrentFilter != null ? list.Where(CurrentFilter).OfType<CustomerInfo>().ToList() : list.OfType<CustomerInfo>().ToList();
            if (AllSelectedAction != null)
                AllSelectedAction(selectedInfos.ToList(), IsAllSelected);
        }
        #endregion
    }

    /// <summary>
    /// Adds no behaviour of its own and works exactly like the multi-selection variant.
    /// </summary>
    internal class CustomerSharedMultiSelectionListManagerViewModel : CustomerMultiSelectionListManagerViewModel, ICustomerSharedMultiSelectionListManagerViewModel
    {
        public CustomerSharedMultiSelectionListManagerViewModel()
        {
        }
    }
}
