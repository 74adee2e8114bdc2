/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Quabevo.View.Product.Views
{
    /// <summary>
    /// ReadProductDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadProductDetailView : UserControl
    {
        public ReadProductDetailView()
        {
            InitializeComponent();
        }
    }
}
