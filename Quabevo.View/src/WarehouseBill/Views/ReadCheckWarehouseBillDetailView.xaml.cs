/*
 * WPF user control code-behind with no logic of its own beyond loading its XAML-defined layout.
 */
using System.Windows.Controls;

namespace Quabevo.View.WarehouseBill.Views
{
    /// <summary>
    /// ReadCheckWarehouseBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadCheckWarehouseBillDetailView : UserControl
    {
        public ReadCheckWarehouseBillDetailView()
        {
            // Creates the XAML-declared children and hooks up any handlers the markup declares.
            InitializeComponent();
        }
    }
}
