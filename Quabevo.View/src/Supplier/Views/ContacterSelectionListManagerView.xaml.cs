/*
 * Code-behind for a user control whose constructor only loads the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace Quabevo.View.Supplier.Views
{
    public partial class ContacterSelectionListManagerView : UserControl
    {
        public ContacterSelectionListManagerView()
        {
            this.InitializeComponent();
        }
    }
}
