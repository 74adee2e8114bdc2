/*
 * Plain WPF user control code-behind; everything visible is declared in the paired XAML markup.
 */
using System.Windows.Controls;

namespace Quabevo.View.PurchaseOrder.Views
{
    /// <summary>
    /// SalePaymentBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class SalePaymentBillDetailView : UserControl
    {
        #region Constructors and Destructors

        public SalePaymentBillDetailView()
        {
            // Loads and connects the XAML-defined elements; omitting it leaves an empty control.
            this.InitializeComponent();
        }

        #endregion
    }
}
