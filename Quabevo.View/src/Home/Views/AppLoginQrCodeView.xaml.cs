/*
 * Code-behind for a WPF window defined in XAML; its constructor only loads that markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Data.Entity;

namespace Quabevo.View.Home.Views
{
    /// <summary>
    /// AppLoginQrCodeView.xaml 的交互逻辑
    /// </summary>
    public partial class AppLoginQrCodeView : Window
    {
        public AppLoginQrCodeView()
        {
            InitializeComponent();
        }
    }
}
