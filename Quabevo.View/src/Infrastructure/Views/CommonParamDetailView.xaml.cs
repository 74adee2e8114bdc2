/*
 * Code-behind for the CommonParamDetailView user control; the constructor only loads its XAML
 * layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// Interaction logic for CommonParamDetailView.xaml
    /// </summary>
    public partial class CommonParamDetailView : UserControl
    {
        public CommonParamDetailView()
        {
            InitializeComponent();
        }
    }
}
