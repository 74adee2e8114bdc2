/*
 * Code-behind for the container home view; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
namespace Quabevo.View.Home.Views
{
    /// <summary>
    /// ContainerHomeManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ContainerHomeManagerView
    {
        public ContainerHomeManagerView()
        {
            InitializeComponent();
        }
    }
}
