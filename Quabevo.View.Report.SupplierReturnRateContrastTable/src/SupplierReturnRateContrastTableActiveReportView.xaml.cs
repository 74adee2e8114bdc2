using System.Windows.Controls;

namespace Quabevo.View.Report.SupplierReturnRateContrastTable
{
    /// <summary>
    /// SupplierReturnRateContrastTableReportView.xaml 的交互逻辑
    /// </summary>
    public partial class SupplierReturnRateContrastTableActiveReportView : UserControl
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="SupplierReturnRateContrastTableActiveReportView"/> class.
        /// </summary>
        public SupplierReturnRateContrastTableActiveReportView()
        {
            // Builds the named controls. The view model relies on these names, such as start, end
            // and RpViewer, being present.
            InitializeComponent();
        }
    }
}
