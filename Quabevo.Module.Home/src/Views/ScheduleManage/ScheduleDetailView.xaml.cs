/*
 * WPF control code-behind that only loads its layout from paired XAML.
 */
using System.Windows.Controls;

namespace Quabevo.Module.Home.Views.ScheduleManage
{
    public partial class ScheduleDetailView : UserControl
    {
        public ScheduleDetailView()
        {
            InitializeComponent();
        }
    }
}
