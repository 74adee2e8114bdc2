/*
 * WPF user control code-behind that only loads its XAML-defined layout and adds no logic of its
 * own.
 */
using System.Windows.Controls;

namespace Quabevo.View.WarehouseBill.Views
{
    /// <summary>
    /// CheckWarehouseBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class CheckWarehouseBillDetailView : UserControl
    {
        public CheckWarehouseBillDetailView()
        {
            // Builds the control's element tree from its XAML markup.
            InitializeComponent();
        }
    }
}
