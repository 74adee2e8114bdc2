/*
 * WPF user control code-behind whose only work is loading its XAML markup.
 */
using System.Windows.Controls;

namespace Quabevo.View.Customer.Views
{
    /// <summary>
    /// ContainerCustomerManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ContainerCustomerManagerView : UserControl
    {
        public ContainerCustomerManagerView()
        {
            // Builds the element tree declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
