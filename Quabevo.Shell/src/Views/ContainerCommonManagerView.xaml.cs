/*
 * Code-behind for the common container view; its constructor only loads the layout defined in
 * XAML.
 */
using System.Windows.Controls;

namespace Quabevo.Shell.Views
{
    /// <summary>
    /// ContainerCommonManagerViewModel 的视图：子界面与其消息面板。
    /// </summary>
    public partial class ContainerCommonManagerView : UserControl
    {
        public ContainerCommonManagerView()
        {
            InitializeComponent();
        }
    }
}
