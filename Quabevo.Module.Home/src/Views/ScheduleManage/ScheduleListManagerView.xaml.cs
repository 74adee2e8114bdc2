/*
 * Code-behind for a WPF window whose layout and behavior come entirely from its XAML markup.
 */
using System.Windows;

namespace Quabevo.Module.Home.Views.ScheduleManage
{
    /// <summary>
    /// ScheduleListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ScheduleListManagerView : Window
    {
        public ScheduleListManagerView()
        {
            // Builds the XAML-defined content; without this call the window shows nothing and
            // named elements stay null.
            this.InitializeComponent();
        }
    }
}
