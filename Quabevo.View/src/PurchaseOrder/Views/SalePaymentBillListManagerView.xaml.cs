/*
 * WPF user control code-behind holding only the constructor that loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace Quabevo.View.PurchaseOrder.Views
{
    /// <summary>
    /// SalePaymentBillListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class SalePaymentBillListManagerView : UserControl
    {
        #region Constructors and Destructors

        public SalePaymentBillListManagerView()
        {
            // Creates the XAML-declared elements; skipping this would leave the control without
            // any content.
            this.InitializeComponent();
        }

        #endregion
    }
}
