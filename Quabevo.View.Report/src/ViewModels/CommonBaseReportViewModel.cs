/*
 * Abstract base for report screen view models. It holds supplier and product lists, and the
 * selected supplier and product, whose setters raise change notifications for binding. Derived
 * reports must supply the report stream and load their table data. They may also override empty
 * hooks for hiding the window, building a chart and initialising parse text.
 */
using System.Collections.Generic;

using GrapeCity.ActiveReports;

using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Service.Interface;

namespace Quabevo.View.Report.ViewModels
{
    public abstract class CommonBaseReportViewModel : ScreenViewModel
    {

        #region Members

        private string _selectedProduct;
        /// <summary>
        /// Protected, so only derived classes can set this ActiveReports locate-data-source
        /// handler.
        /// </summary>
        protected LocateDataSourceEventHandler LocateDataSource { get; set; }

        private string _selectedSupplier;

        /// <summary>
        /// The report records service a report receives in its constructor argument.
        /// </summary>
        protected IReportRecordService ReportRecordService { get; set; }
        #endregion

        #region Functions


        /// <summary>
        /// Empty virtual hooks let a derived report override only the steps it needs.
        /// </summary>
        public virtual void HideWindow() { }

        public virtual void BuildChart() { }

        public virtual void InitParseText() { }
        #endregion

        #region Properties

        /// <summary>
        /// Each derived report provides the stream its report definition is read from.
        /// </summary>
        public abstract System.IO.Stream ReportStream { get; }

        public IList<string> SupplierSource { get; set; }

        public virtual string SelectedSupplier
        {
            get { return _selectedSupplier; }
            set
            {
                // Notification is raised on every assignment, even when the value is unchanged.
                _selectedSupplier = value;
                NotifyOfPropertyChange(() => SelectedSupplier);
            }
        }

        /// <summary>
        /// Every concrete report must implement loading its table data.
        /// </summary>
        public abstract void InitTableData();

        public IList<string> ProductSource { get; set; }

        public virtual string SelectedProduct
        {
            get { return _selectedProduct; }
            set
            {
                _selectedProduct = value;
                NotifyOfPropertyChange(() => SelectedProduct);
            }
        }

        #endregion
    }
}
