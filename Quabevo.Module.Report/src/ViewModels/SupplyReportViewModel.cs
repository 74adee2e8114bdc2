/*
 * Supplies the shared plumbing for report screens: derived classes provide ReportPath and Report,
 * and fill DataSource and Filter. Once the view is loaded, the ReportViewer inside its
 * WindowsFormsHost is configured and rendered. It renders again whenever DataSource change is
 * notified. Alongside this, it manages a list of selected suppliers picked in a multi-selection
 * child window. While that window is shown on the shell, IsReportViewHidden reports true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.Contract.Repositories;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Caliburn.Micro;
using Microsoft.Reporting.WinForms;
using System.Windows.Forms.Integration;

namespace Quabevo.Module.Report.ViewModels
{
    internal abstract class SupplyReportViewModel : ScreenViewModel
    {
        /// <summary>
        /// Protected so that derived reports set it in their constructors and query through it.
        /// </summary>
        protected IReportRepository _repository;
        private ChildWindow _childView;
        private ISupplierRepository _supplierRepository;
        private ObservableCollection<SupplierInfo> _selectedSuppliers;
        private bool _isHidden;

        public abstract string ReportPath { get; }

        public abstract void Report();

        public object DataSource { get; set; }
        public object Filter { get; set; }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return IocApp.Get<IContainerReportManagerViewModel>(); }
        }

        public ObservableCollection<SupplierInfo> SelectedSuppliers
        {
            get { return _selectedSuppliers; }
            set
            {
                _selectedSuppliers = value;
                NotifyOfPropertyChange(() => SelectedSuppliers);
            }
        }

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            SelectedSuppliers = new ObservableCollection<SupplierInfo>();
            // If now is the 17th at 15:00, StartDate is the 1st of this month at 00:00 and EndDate
            // is the 17th at 00:00.
            var now = DateTime.Now;
            StartDate = new DateTime(now.Year, now.Month, 1);
            EndDate = now.Date;
            NotifyOfPropertyChange(() => StartDate);
            NotifyOfPropertyChange(() => EndDate);
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            this.ReportViewLoaded();
        }

        /// <summary>
        /// The view must contain a WindowsFormsHost whose Child is a ReportViewer; the viewer is
        /// found by walking the visual tree of SelfView.
        /// </summary>
        protected virtual void ReportViewLoaded()
        {
            var host = this.SelfView.FindVisualChild<WindowsFormsHost>();
            var view = host.Child as ReportViewer;

            view.Messages = ReportViewMessage.Instance;
            view.SetDisplayMode(DisplayMode.PrintLayout);
            view.ZoomMode = ZoomMode.PageWidth;
            view.ZoomPercent = 50;

            // The data source names "DataSet1" and "Filter" must match the dataset names defined
            // in the .rdlc template at ReportPath. Clearing first keeps each refresh from stacking
            // extra sources.
            Action report = () =>
            {
                view.LocalReport.ReportPath = this.ReportPath;
                view.LocalReport.DisplayName = this.DisplayName;
                view.LocalReport.DataSources.Clear();
                view.LocalReport.DataSources.Add(new ReportDataSource("DataSet1", this.DataSource));
                view.LocalReport.DataSources.Add(new ReportDataSource("Filter", this.Filter));
                view.RefreshReport();
            };
            // Derived Report methods end with NotifyOfPropertyChange on DataSource, which lands
            // here and re-renders with the new rows.
            this.PropertyChanged += (src, args) =>
            {
                if (args.PropertyName == "DataSource")
                {
                    report();
                }
            };
            report();
        }

        /// <summary>
        /// Relies on ChildViewLoaded having already stored _childView, because the window state is
        /// set right after activation.
        /// </summary>
        public void OpenMultiSelectionSupplierChildView()
        {
            var suppliers_vm = IocApp.Get<ISupplierInfoMultiSelectionListManagerViewModel>();
            suppliers_vm.IsDisplayNewButton = false;
            suppliers_vm.InitInfoCollectionView(() => GetSuppliersFunc().ToObservableCollection(), "SupplierNo", ListSortDirection.Descending, x =>
            {
                this.CloseChildView();
                if (x == null) { return; }
                var list = x as IList<SupplierInfo>;
                if (list == null) { return; }
                // A new collection is built and assigned so the setter raises SelectedSuppliers
                // change notification; suppliers already selected stay first.
                SelectedSuppliers = _selectedSuppliers.Concat(list).ToList().ToObservableCollection();
            });
            this.ActivateItem(suppliers_vm);
            _childView.WindowState = ChildViewState.DisplayOnShell;
            this.HideReportView(false);
        }

        private IList<SupplierInfo> GetSuppliersFunc()
        {
            // The stateless repository is resolved once and reused; its session is cleared on each
            // call so every reload queries the suppliers again.
            _supplierRepository = _supplierRepository ?? IocApp.Get<ISupplierRepository>(IocAppMode.StateLess);
            _supplierRepository.ClearSession();
            // Keeps suppliers whose Status casts to -1 and drops those already selected, compared
            // with SupplierInfoComparer.
            return RefreshContractStatus(_supplierRepository.Query<SupplierInfo>(p => (int)p.Status == -1).List().Except(_selectedSuppliers, new SupplierInfoComparer()).ToList());
        }

        private List<SupplierInfo> RefreshContractStatus(List<SupplierInfo> list)
        {
            var contracts = IocApp.Get<IContractRepository>().Query<ContractInfo>().List();
            foreach (var supplierInfo in list)
            {
                var temp = supplierInfo;
                // A supplier is marked contracted when any contract with the same SupplierNo has
                // IsValid set.
                supplierInfo.IsContracted = contracts.Any(info => info.SupplierInfo.SupplierNo == temp.SupplierNo && info.IsValid);
            }
            return list;
        }

        public void RemoveSupplier(SupplierInfo info)
        {
            // Removal changes the existing ObservableCollection in place, so it raises its own
            // collection notification rather than a property change.
            _selectedSuppliers.Remove(info);
        }

        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            this._childView = childWindow;
            // Closing or showing the child window changes IsReportViewHidden, so bindings are told
            // to read it again.
            _childView.IsVisibleChanged += (sender, args) => NotifyOfPropertyChange(() => IsReportViewHidden);
        }

        public virtual void CloseChildView()
        {
            this._childView.WindowState = ChildViewState.Hidden;
        }

        public bool IsReportViewHidden
        {
            get
            {
                // Hidden either by an explicit HideReportView(true) or while the child window is
                // displayed on the shell, so HideReportView(false) alone does not show the report
                // while the child window is open.
                return _isHidden || (_childView != null && this._childView.WindowState == ChildViewState.DisplayOnShell);
            }
        }

        public void HideReportView(bool isHidden)
        {
            this._isHidden = isHidden;
            NotifyOfPropertyChange(() => this.IsReportViewHidden);
        }
    }
}
