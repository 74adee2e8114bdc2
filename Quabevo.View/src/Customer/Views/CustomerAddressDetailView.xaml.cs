/*
 * Code-behind for a WPF user control whose constructor only loads the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace Quabevo.View.Customer.Views
{
    /// <summary>
    /// CustomerAddressDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class CustomerAddressDetailView : UserControl
    {
        public CustomerAddressDetailView()
        {
            InitializeComponent();
        }
    }
}
