/*
 * Code-behind for a user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Quabevo.Module.Supplier.Views
{
    /// <summary>
    /// ContacterSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ContacterSelectionListManagerView : UserControl
    {
        public ContacterSelectionListManagerView()
        {
            InitializeComponent();

        }
    }
}
