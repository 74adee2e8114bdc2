/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Quabevo.View.Product.Views
{
    /// <summary>
    ///     ProdCategorysWindowView.xaml 的交互逻辑
    /// </summary>
    public partial class ProdCategorysWindowView : UserControl
    {
        public ProdCategorysWindowView()
        {
            InitializeComponent();
        }
    }
}
