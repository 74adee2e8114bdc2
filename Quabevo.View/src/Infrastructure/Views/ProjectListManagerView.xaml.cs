/*
 * Code-behind for a top-level Window rather than a user control; its constructor only loads the
 * XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// ProjectListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ProjectListManagerView : Window
    {
        public ProjectListManagerView()
        {
            InitializeComponent();
        }
    }
}
