/*
 * Code-behind for a user control; the constructor loads the paired XAML markup and defines no
 * other behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// EmployeeListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class EmployeeListManagerView : UserControl
    {
        public EmployeeListManagerView()
        {
            InitializeComponent();
        }
    }
}
