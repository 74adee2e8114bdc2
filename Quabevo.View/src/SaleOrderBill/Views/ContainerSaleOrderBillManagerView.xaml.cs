/*
 * Code-behind for a WPF user control whose only work is building the layout described in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.SaleOrderBill.Views
{
    /// <summary>
    /// ContainerSaleOrderBillManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ContainerSaleOrderBillManagerView : UserControl
    {
        public ContainerSaleOrderBillManagerView()
        {
            // Creates the declared elements and named fields.
            InitializeComponent();
        }
    }
}
