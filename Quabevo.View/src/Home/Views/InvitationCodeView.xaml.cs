/*
 * Code-behind whose constructor only loads the component defined in its matching XAML markup.
 */
namespace Quabevo.View.Home.Views
{
    /// <summary>
    /// InvitationCodeView.xaml 的交互逻辑
    /// </summary>
    public partial class InvitationCodeView
    {
        public InvitationCodeView()
        {
            InitializeComponent();
        }
    }
}
