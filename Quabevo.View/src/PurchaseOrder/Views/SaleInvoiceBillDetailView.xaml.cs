/*
 * WPF user control code-behind that adds no behavior of its own beyond loading its XAML markup.
 */
using System.Windows.Controls;

namespace Quabevo.View.PurchaseOrder.Views
{
    /// <summary>
    ///     SaleInvoiceBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class SaleInvoiceBillDetailView : UserControl
    {
        #region Constructors and Destructors

        public SaleInvoiceBillDetailView()
        {
            // Builds the XAML-declared content; without this call the control shows nothing.
            this.InitializeComponent();
        }

        #endregion
    }
}
