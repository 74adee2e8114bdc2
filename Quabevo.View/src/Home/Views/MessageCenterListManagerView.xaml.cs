/*
 * Code-behind for the message center user control; all it does is load the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Home.Views
{
    /// <summary>
    /// MessageCenterListManagerView.xaml 消息中心
    /// </summary>
    public partial class MessageCenterListManagerView : UserControl
    {
        
        /// <summary>
        /// 初始化 <see cref="MessageCenterListManagerView"/> 类的新实例.
        /// </summary>
        public MessageCenterListManagerView()
        {
            // Builds the control tree declared in the matching XAML.
            InitializeComponent();
        }
    }
}
