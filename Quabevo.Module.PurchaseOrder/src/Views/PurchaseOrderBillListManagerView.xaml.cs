/*
 * Code-behind for a bill list that caches its data grid's scroll viewer on load, so a button can
 * move the grid to a fixed scroll position.
 */
namespace Quabevo.Module.PurchaseOrder.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using Quabevo.Core.WPF.Common.Extensions;

    /// <summary>
    /// PurchaseOrderBillListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class PurchaseOrderBillListManagerView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PurchaseOrderBillListManagerView" /> class.
        /// </summary>
        public PurchaseOrderBillListManagerView()
        {
            this.InitializeComponent();
        }

        ScrollViewer _scrollViewer;
        private void root_Loaded(object sender, RoutedEventArgs e)
        {
            _scrollViewer = (sender as Microsoft.Windows.Controls.DataGrid).FindVisualChild<ScrollViewer>();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The offset is absolute, so every click lands 400 units from the top, and root_Loaded
            // must have run first.
            _scrollViewer.ScrollToVerticalOffset(400);
        }
    }
}
