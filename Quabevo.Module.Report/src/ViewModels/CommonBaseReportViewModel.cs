/*
 * Abstract base for report screens: each subclass supplies the report layout as a stream and fills
 * its table data, and may override the empty hooks for hiding, charting and text parsing. It also
 * holds the supplier and product lists and selections that chart filters bind to, raising
 * property-change notifications when a selection is set.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Modules.Report;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Interface.Report;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Module.Report.Specific;
using Quabevo.Module.Repository.Interface;
using Quabevo.Special.Theme.Views;
using GrapeCity.ActiveReports;
using Caliburn.Micro;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Module.Report.ViewModels
{
    public abstract class CommonBaseReportViewModel : ScreenViewModel
    {
        public abstract Stream ReportStream { get; }

        public abstract void InitTableData();

        /// <summary>
        /// Handler kept for subclasses to attach when the report asks for its data sources; this
        /// base never sets or raises it.
        /// </summary>
        protected LocateDataSourceEventHandler LocateDataSource { get; set; }

        /// <summary>
        /// These three hooks do nothing here, so calling them on a report that does not override
        /// them has no effect.
        /// </summary>
        public virtual void HideWindow()
        { }
        public virtual void BuildChart()
        { }

        public virtual void InitParseText()
        { }

        public IList<string> SupplierSource { get; set; }
        private string _selectedSupplier;
        /// <summary>
        /// The supplier picked for the chart; derived reports override the setter to rebuild the
        /// chart data first.
        /// </summary>
        public virtual string SelectedSupplier
        {
            get
            {
                return _selectedSupplier;
            }
            set
            {
                // The field is set before notifying so that bindings which reread the property see
                // the new value.
                _selectedSupplier = value;
                NotifyOfPropertyChange(() => SelectedSupplier);
            }
        }

        public IList<string> ProductSource { get; set; }
        private string _selectedProduct;
        /// <summary>
        /// The product picked for the chart, as SelectedSupplier.
        /// </summary>
        public virtual string SelectedProduct
        {
            get
            {
                return _selectedProduct;
            }
            set
            {
                _selectedProduct = value;
                NotifyOfPropertyChange(() => SelectedProduct);
            }
        }
    }
}
