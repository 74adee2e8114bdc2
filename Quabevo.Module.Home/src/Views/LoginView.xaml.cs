using System.Windows;
using System.Windows.Controls;
using Quabevo.Module.Home.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Module.Interface.Home.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.Module.Home.Views
{
    /// <summary>
    /// LoginView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginView : Window
    {
        public LoginView()
        {
            // Must run before any named element, such as txtQuabevoId or QuabevoPassword, is
            // used.
            InitializeComponent();
        }
    }
}
