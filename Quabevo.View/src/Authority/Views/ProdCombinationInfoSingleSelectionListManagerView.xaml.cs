/*
 * Code-behind for a WPF user control; the constructor only builds the content declared in its
 * markup.
 */
using System.Windows.Controls;

namespace Quabevo.View.Authority.Views
{
    public partial class ProdCombinationInfoSingleSelectionListManagerView : UserControl
    {
        public ProdCombinationInfoSingleSelectionListManagerView()
        {
            InitializeComponent();
        }
    }
}
