/*
 * User control with no logic of its own; its constructor only builds the controls declared in
 * markup.
 */
namespace Quabevo.View.SaleOrderBill.Views {
    
    /// <summary>
    /// ReadSaleOrderBillDetailView
    /// </summary>
    public partial class ReadSaleOrderBillDetailView : System.Windows.Controls.UserControl {
        
        public ReadSaleOrderBillDetailView() {
            InitializeComponent();
        }
    }
}
