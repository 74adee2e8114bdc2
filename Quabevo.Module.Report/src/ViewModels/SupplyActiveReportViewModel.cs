/*
 * Abstract report view model that keeps a list of chosen suppliers and turns it into a quoted SQL
 * value list for report queries. OnInitialize creates the empty list, and InitSearchCondition can
 * then seed it from PassConditionInfo and run the report. The multi-selection child view offers
 * only suppliers not yet chosen, each marked with its contract status, and appends what the user
 * picks. When nothing is selected, GetSuppplierCondition falls back to every supplier whose Status
 * is not -1.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Interface.Contract.Repositories;
using Quabevo.Module.Interface.Supplier;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Caliburn.Micro;
using Quabevo.Domain.Modules.Suppliers;
using NHibernate.SqlCommand;

namespace Quabevo.Module.Report.ViewModels
{
    public abstract class SupplyActiveReportViewModel : BaseActiveReportViewModel
    {
        /// <summary>
        /// Resolved from the container on first use in GetSuppplierInfos and reused after that.
        /// </summary>
        private ISupplierRepository _supplierRepository;

        /// <summary>
        /// 選択された仕入先
        /// </summary>
        private ObservableCollection<SupplierInfo> _selectedSuppliers;
        public ObservableCollection<SupplierInfo> SelectedSuppliers
        {
            get { return _selectedSuppliers; }
            // Raises change notification because the child view's selection replaces the whole
            // collection instead of adding to the existing one.
            private set { _selectedSuppliers = value; NotifyOfPropertyChange(() => SelectedSuppliers); }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Must run before InitSearchCondition, GetSuppplierInfos or RemoveSupplier, since each
            // of them dereferences this collection.
            SelectedSuppliers = new ObservableCollection<SupplierInfo>();
        }

        /// <summary>
        /// When the report was opened for a supplier (PassConditionInfo), that supplier becomes the
        /// only selected one, the period runs from 1 January of this year to today and the report
        /// runs once; the condition is then cleared, so later activations keep the user's filters.
        /// </summary>
        protected void InitSearchCondition()
        {
            if (PassConditionInfo != null)
            {
                SelectedSuppliers.Clear();
                SelectedSuppliers.Add(PassConditionInfo as SupplierInfo);
                var now = DateTime.Now;
                StartDate = new DateTime(now.Year, 1, 1);
                EndDate = now.Date;
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                PassConditionInfo = null;
                Report(true);
            }
        }

        /// <summary>
        /// 仕入先 子ビューを開く
        /// </summary>
        public void OpenMultiSelectionSupplierChildView()
        {
            ISupplierInfoMultiSelectionListManagerViewModel vm =
                    IocApp.Get<ISupplierInfoMultiSelectionListManagerViewModel>();
            vm.IsDisplayNewButton = false;
            // The factory removes already selected suppliers, sets IsContracted on the rest, and
            // shows them sorted by SupplierNo descending.
            vm.InitInfoCollectionView(() => this.RefreshContractStatus(GetSuppplierInfos().ToList()).ToObservableCollection(), infosSortDesc: "SupplierNo", sortDirection: ListSortDirection.Descending, selectedAction: x =>
            {
                // The child view closes on every callback, but only a non-null IList<SupplierInfo>
                // result is appended.
                this.CloseChildView();
                if(x != null)
                {
                    IList<SupplierInfo> result = x as IList<SupplierInfo>;
                    if(null == result) return;
                    // Builds a new collection from the current items plus the picked ones, so the
                    // setter raises notification; the offered list already excludes selected
                    // suppliers.
                    this.SelectedSuppliers = _selectedSuppliers.Concat(result).ToList().ToObservableCollection();
                }
            });
            ActivateItem(vm);
            this._childView.WindowState = ChildViewState.Modal;
        }

        protected IList<SupplierInfo> GetSuppplierInfos()
        {
            _supplierRepository = _supplierRepository ?? IocApp.Get<ISupplierRepository>();
            // Example: with A, B and C all having Status other than -1 and B selected, this
            // returns A and C, matched through SupplierInfoComparer rather than by reference.
            return _supplierRepository.Query<SupplierInfo>(x => (int)x.Status != -1).List().Except(_selectedSuppliers, new SupplierInfoComparer()).ToList();
        }

        protected string GetSuppplierCondition()
        {
            string whereSql = string.Empty;
            // With an empty selection, nothing is excluded, so every supplier whose Status is not
            // -1 goes into the condition.
            var suppliers = this.SelectedSuppliers.Count > 0 ? SelectedSuppliers : GetSuppplierInfos();
            foreach(SupplierInfo suppliterInfo in suppliers)
            {
                // Each name is quoted and any inner single quote is doubled, so O'Neil becomes
                // 'O''Neil', in the list.
                whereSql +=
                "'" +
                (suppliterInfo.SupplierName ?? string.Empty).Replace("'", "''") +
                "'" + ",";
            }
            if(whereSql != string.Empty)
            {
                // Drops the trailing comma, so 'A','B', becomes 'A','B'; with no suppliers, an
                // empty string is returned.
                whereSql = whereSql.Substring(0, whereSql.Length - 1);
            }
            return whereSql;
        }

        private List<SupplierInfo> RefreshContractStatus(List<SupplierInfo> list)
        {
            // Loads all contracts once, then marks a supplier as contracted if any valid contract
            // has the same SupplierNo; the same list instance is changed and returned.
            var billing = IocApp.Get<IContractRepository>().Query<ContractInfo>().List();
            foreach (SupplierInfo info in list)
            {
                info.IsContracted = billing.Any(x => x.SupplierInfo.SupplierNo == info.SupplierNo && x.IsValid);
            }
            return list;
        }

        public void RemoveSupplier(SupplierInfo info)
        {
            // Removes the item in place, so bindings are updated through the
            // ObservableCollection's own change events without a property notification.
            _selectedSuppliers.Remove(info);
        }
    }
}
