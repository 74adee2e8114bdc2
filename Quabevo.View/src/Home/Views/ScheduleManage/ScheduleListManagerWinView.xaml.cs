/*
 * Code-behind for the schedule management window; the constructor only loads its XAML and adds no
 * logic.
 */
using System.Windows;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.View.Home.Views.ScheduleManage
{
    /// <summary>
    /// ScheduleListManagerWinView.xaml 的交互逻辑
    /// </summary>
    public partial class ScheduleListManagerWinView : Window
    {
        public ScheduleListManagerWinView()
        {
            InitializeComponent();
        }
    }
}
