/*
 * Code-behind for a login-area user control whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Quabevo.View.Login.Views
{
    /// <summary>
    /// IdentityCodeView.xaml 的交互逻辑
    /// </summary>
    public partial class IdentityCodeView : UserControl
    {
        public IdentityCodeView()
        {
            InitializeComponent();
        }
    }
}
