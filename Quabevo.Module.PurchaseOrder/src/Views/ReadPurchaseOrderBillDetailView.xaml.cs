namespace Quabevo.Module.PurchaseOrder.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using Quabevo.Core.WPF.Common.Extensions;
    using Quabevo.Core.WPF.Infrastructure;

    /// <summary>
    /// ReadPurchaseOrderBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadPurchaseOrderBillDetailView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadPurchaseOrderBillDetailView" /> class.
        /// </summary>
        public ReadPurchaseOrderBillDetailView()
        {
            // The guide bubble shares the outer grid with the main dock panel, so it draws over
            // the toolbar and grid.
            this.InitializeComponent();
        }
    }
}
