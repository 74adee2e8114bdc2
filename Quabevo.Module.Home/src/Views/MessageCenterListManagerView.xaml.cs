/*
 * Code-behind that only loads the view's XAML-defined layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace Quabevo.Module.Home.Views
{
    /// <summary>
    /// MessageCenterListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class MessageCenterListManagerView : UserControl
    {
        public MessageCenterListManagerView()
        {
            InitializeComponent();
        }
    }
}
