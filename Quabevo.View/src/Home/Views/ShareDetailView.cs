/*
 * Code-behind for a WPF window whose constructor only loads its markup.
 */
using System.Windows;

namespace Quabevo.View.Home.Views
{
    public partial class ShareDetailView : Window
    {
        public ShareDetailView()
        {
            InitializeComponent();
        }
    }
}
