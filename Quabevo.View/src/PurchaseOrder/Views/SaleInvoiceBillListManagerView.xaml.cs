/*
 * Code-behind for a WPF user control whose whole content comes from its XAML; no logic lives here.
 */
using System.Windows.Controls;

namespace Quabevo.View.PurchaseOrder.Views
{
    /// <summary>
    /// SaleInvoiceBillListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class SaleInvoiceBillListManagerView : UserControl
    {
        #region Constructors and Destructors

        public SaleInvoiceBillListManagerView()
        {
            // Must run in the constructor so the XAML elements exist before the control is
            // displayed.
            this.InitializeComponent();
        }

        #endregion
    }
}
