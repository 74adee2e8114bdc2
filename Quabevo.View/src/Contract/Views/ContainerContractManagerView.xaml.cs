/*
 * Code-behind for the container contract manager view; it only loads the XAML layout, so all
 * behaviour comes from the markup and its bindings.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;

namespace Quabevo.View.Contract.Views
{
    /// <summary>
    /// ContainerContractManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ContainerContractManagerView : UserControl
    {
        public ContainerContractManagerView()
        {
            InitializeComponent();
        }
    }
}
