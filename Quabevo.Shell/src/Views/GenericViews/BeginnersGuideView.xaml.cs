/*
 * Code-behind for the beginners' guide window; construction only loads the XAML-defined content.
 */
using System.Windows;

namespace Quabevo.Shell.Views.GenericViews
{
    /// <summary>
    /// 新手引导窗口，由欢迎窗口（WelcomeWinView.OpenHome）以对话框打开。
    /// </summary>
    public partial class BeginnersGuideView : Window
    {
        public BeginnersGuideView()
        {
            InitializeComponent();
        }
    }
}
