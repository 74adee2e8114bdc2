/*
 * Code-behind for a WPF user control whose constructor only creates the layout defined in its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.SaleOrderBill.Views
{
    /// <summary>
    /// BatchSalePayListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchSalePayListManagerView : UserControl
    {

        public BatchSalePayListManagerView()
        {
            // Builds the element tree from the markup.
            InitializeComponent();
        }
    }
}
