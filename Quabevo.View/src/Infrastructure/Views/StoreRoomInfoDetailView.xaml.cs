/*
 * Code-behind for a WPF user control that does nothing beyond loading its markup.
 */
using System.Windows.Controls;

namespace Quabevo.View.Infrastructure.Views
{
    public partial class StoreRoomInfoDetailView : UserControl
    {
        public StoreRoomInfoDetailView()
        {
            InitializeComponent();
        }
    }
}
