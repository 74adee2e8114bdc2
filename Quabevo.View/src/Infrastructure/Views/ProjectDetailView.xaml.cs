/*
 * Code-behind for a user control whose constructor only loads the content and bindings declared in
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// ProjectDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ProjectDetailView : UserControl
    {
        public ProjectDetailView()
        {
            InitializeComponent();
        }
    }
}
