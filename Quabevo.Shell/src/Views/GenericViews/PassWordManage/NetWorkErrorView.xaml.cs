/*
 * A window that only loads its XAML layout; this code adds no behaviour.
 */
namespace Quabevo.Shell.Views.GenericViews.PassWordManage
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// NetWorkErrorView.xaml 的交互逻辑
    /// </summary>
    public partial class NetWorkErrorView : Window
    {
        public NetWorkErrorView()
        {
            this.InitializeComponent();
        }
    }
}
