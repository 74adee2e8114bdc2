/*
 * Code-behind for a WPF user control that only builds its XAML-declared layout when it is
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.SaleOrderBill.Views
{
    /// <summary>
    /// BatchOutWarehouseListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchOutWarehouseListManagerView : UserControl
    {

        public BatchOutWarehouseListManagerView()
        {
            // Loads and wires the XAML elements.
            InitializeComponent();
        }
    }
}
