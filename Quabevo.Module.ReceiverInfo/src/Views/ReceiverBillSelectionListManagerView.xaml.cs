/*
 * WPF user control whose code-behind only loads its markup-defined content when constructed.
 */
using System.Windows.Controls;

namespace Quabevo.Module.ReceiverInfo.Views
{
    public partial class ReceiverBillSelectionListManagerView : UserControl
    {
        public ReceiverBillSelectionListManagerView()
        {
            // Builds the element tree from markup; named children are null before this call.
            InitializeComponent();
        }
    }
}
