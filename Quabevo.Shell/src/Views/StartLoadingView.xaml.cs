/*
 * Code-behind for the startup waiting window; the constructor only loads its XAML layout.
 */
using System.Windows;

namespace Quabevo.Shell.Views
{
    /// <summary>
    /// 启动等待窗口：AppBootstrapper 在主窗口建成前显示它，主窗口显示后关闭。
    /// </summary>
    public partial class StartLoadingView : Window
    {
        public StartLoadingView()
        {
            InitializeComponent();
        }
    }
}
