/*
 * Code-behind for the CoreCategorySelectionControlView user control; the constructor only loads
 * its XAML-defined content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// Interaction logic for CoreCategorySelectionControlView.xaml
    /// </summary>
    public partial class CoreCategorySelectionControlView : UserControl
    {
        public CoreCategorySelectionControlView()
        {
            InitializeComponent();
        }
    }
}
