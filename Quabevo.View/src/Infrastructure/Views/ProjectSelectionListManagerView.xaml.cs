/*
 * Code-behind for a user control; all of its behaviour comes from the paired XAML, which the
 * constructor loads here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// ProjectSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ProjectSelectionListManagerView : UserControl
    {
        public ProjectSelectionListManagerView()
        {
            InitializeComponent();
        }
    }
}
