/*
 * Code-behind for the supplier-subscription detail control; it only builds its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.View.SupplierResource.ViewModels;

namespace Quabevo.View.SupplierResource.Views
{
    /// <summary>
    /// SubscribeSupplierDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class SubscribeSupplierDetailView : UserControl
    {
        public SubscribeSupplierDetailView()
        {
            InitializeComponent();          
        }          
    }
}
