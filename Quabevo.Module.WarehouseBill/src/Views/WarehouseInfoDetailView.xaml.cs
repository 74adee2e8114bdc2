/*
 * WPF window code-behind whose only logic is loading its XAML layout on construction.
 */
using System.Windows;

namespace Quabevo.Module.WarehouseBill.Views
{
    /// <summary>
    /// WarehouseInfoDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class WarehouseInfoDetailView : Window
    {
        public WarehouseInfoDetailView()
        {
            // Loads the window's XAML markup; without this call the window shows none of its
            // declared content.
            this.InitializeComponent();
        }
    }
}
