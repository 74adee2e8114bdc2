/*
 * Code-behind for a WPF window whose visible content is declared in its paired XAML markup.
 */
using System.Windows;

namespace Quabevo.Module.WarehouseBill.Views
{
    /// <summary>
    /// OnlyReadEnterWarehouseBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class OnlyReadEnterWarehouseBillDetailView : Window
    {
        public OnlyReadEnterWarehouseBillDetailView()
        {
            // Loads that markup into the window.
            InitializeComponent();
        }
    }
}
