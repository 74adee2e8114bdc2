/*
 * WPF window code-behind whose constructor only loads its XAML markup.
 */
namespace Quabevo.View.Login.Views
{
    using System.Windows;

    /// <summary>
    /// 注册视图
    /// </summary>
    public partial class RegisterView : System.Windows.Window
    {
        public RegisterView()
        {
            // Builds the XAML-declared controls, which are unavailable before this call.
            InitializeComponent();
        }
    }
}
