/*
 * Code-behind for a WPF user control whose only logic loads its markup-defined content.
 */
using System.Windows.Controls;

namespace Quabevo.View.Authority.Views
{
    public partial class ProdCombinationInfoListManagerView : UserControl
    {
        public ProdCombinationInfoListManagerView()
        {
            InitializeComponent();
        }
    }
}
