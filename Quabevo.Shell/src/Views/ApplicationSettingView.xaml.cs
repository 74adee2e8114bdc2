/*
 * Code-behind for a settings window; the constructor only loads the XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows;
using Caliburn.Micro;

namespace Quabevo.Shell.Views
{
    /// <summary>
    /// ApplicationSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class ApplicationSettingView : Window
    {
        public ApplicationSettingView()
        {
            InitializeComponent();

        }
    }
}
