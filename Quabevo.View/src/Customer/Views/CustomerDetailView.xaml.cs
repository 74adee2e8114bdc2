/*
 * Code-behind for a second WPF user control, adding nothing beyond loading its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Customer.Views
{
    /// <summary>
    /// CustomerDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class CustomerDetailView : UserControl
    {
        public CustomerDetailView()
        {
            // Loads the markup, so it must run before any named element is used.
            InitializeComponent();
        }
    }
}
