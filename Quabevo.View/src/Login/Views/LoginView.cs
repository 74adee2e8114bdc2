using System.Windows;

namespace Quabevo.View.Login.Views
{
    public partial class LoginView : Window
    {
        /// <summary>
        /// Code-behind only loads the markup; named elements like txtQuabevoId are bound by
        /// convention elsewhere.
        /// </summary>
        public LoginView()
        {
            InitializeComponent();
        }
    }
}
