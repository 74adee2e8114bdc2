/*
 * Code-behind for the recycle product list manager user control; the constructor only calls
 * InitializeComponent to build the layout declared in its XAML.
 */
namespace Quabevo.View.Product.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Windows.Controls;

    /// <summary>
    /// RecycleProductListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class RecycleProductListManagerView : UserControl
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public RecycleProductListManagerView()
        {
            InitializeComponent();
        }
    }
}
