/*
 * Code-behind for the read-only product detail view. Its constructor only loads the layout defined
 * in XAML and adds no other logic.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Module.Product.ViewModels;
using WebBrowser = System.Windows.Controls.WebBrowser;
using Quabevo.Core.ViewModelComponent.ViewModels;

namespace Quabevo.Module.Product.Views
{
    /// <summary>
    /// Interaction logic for ReadProductDetailView.xaml
    /// </summary>
    public partial class ReadProductDetailView : UserControl
    {
        public ReadProductDetailView()
        {
            InitializeComponent();
        }
    }
}
