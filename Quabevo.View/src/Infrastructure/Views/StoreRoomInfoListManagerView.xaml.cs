/*
 * Code-behind for a top-level WPF window; its constructor only loads the window's markup.
 */
using System.Windows;

namespace Quabevo.View.Infrastructure.Views
{
    public partial class StoreRoomInfoListManagerView : Window
    {
        public StoreRoomInfoListManagerView()
        {
            InitializeComponent();
        }
    }
}
