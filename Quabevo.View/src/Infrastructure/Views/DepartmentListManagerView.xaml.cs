/*
 * Code-behind for a user control; its constructor only loads the paired XAML markup, and it adds
 * no further logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// DepartmentListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class DepartmentListManagerView : UserControl
    {
        public DepartmentListManagerView()
        {
            InitializeComponent();
        }
    }
}
