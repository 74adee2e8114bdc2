/*
 * Logic-free user control: the constructor only builds the controls declared in its markup.
 */
namespace Quabevo.View.SaleOrderBill.Views {
    
    /// <summary>
    /// SaleOrderBillDetailView
    /// </summary>
    public partial class SaleOrderBillDetailView : System.Windows.Controls.UserControl {
        
        public SaleOrderBillDetailView() {
            InitializeComponent();
        }
    }
}
