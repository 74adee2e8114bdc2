/*
 * WPF user control code-behind whose entire content and layout are declared in the paired XAML
 * file.
 */
using System.Windows.Controls;

namespace Quabevo.View.WarehouseBill.Views
{
    /// <summary>
    /// ContainerWarehouseBillManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ContainerWarehouseBillManagerView : UserControl
    {
        public ContainerWarehouseBillManagerView()
        {
            // Loads the compiled XAML; named elements are unassigned before this call.
            InitializeComponent();
        }
    }
}
