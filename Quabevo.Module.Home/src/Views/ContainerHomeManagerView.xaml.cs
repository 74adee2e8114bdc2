/*
 * Code-behind that only loads the view's XAML content in its constructor.
 */
using System.Windows.Controls;

namespace Quabevo.Module.Home.Views
{
    /// <summary>
    /// Interaction logic for ContainerHomeManagerView.xaml
    /// </summary>
    public partial class ContainerHomeManagerView : UserControl
    {
        public ContainerHomeManagerView()
        {
            InitializeComponent();
        }
    }
}
