/*
 * Code-behind for the schedule detail view; the constructor only loads the XAML layout and adds no
 * logic.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.View.Home.Views.ScheduleManage
{
    /// <summary>
    /// ScheduleDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ScheduleDetailView : UserControl
    {

        public ScheduleDetailView()
        {
            InitializeComponent();
        }
    }
}
