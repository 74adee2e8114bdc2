/*
 * Code-behind for a WPF window that only loads its XAML markup and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Module.PurchaseOrder.Views.ControlViews
{
    /// <summary>
    /// ConfirmEmailView.xaml 的交互逻辑
    /// </summary>
    public partial class ConfirmEmailView : System.Windows.Window
    {
        public ConfirmEmailView()
        {
            InitializeComponent();
        }
    }
}
