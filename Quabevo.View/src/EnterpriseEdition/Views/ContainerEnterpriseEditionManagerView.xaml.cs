/*
 * Code-behind for a WPF user control whose layout comes entirely from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace Quabevo.View.EnterpriseEdition.Views
{
    /// <summary>
    /// ContainerEnterpriseEditionManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ContainerEnterpriseEditionManagerView : UserControl
    {
        public ContainerEnterpriseEditionManagerView()
        {
            // InitializeComponent loads the compiled XAML, so named elements stay null until it
            // runs.
            this.InitializeComponent();
        }
    }
}
