/*
 * Code-behind for the CustomPropDetailView user control; the constructor only loads its XAML
 * layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// Interaction logic for CustomPropDetailView.xaml
    /// </summary>
    public partial class CustomPropDetailView : UserControl
    {
        public CustomPropDetailView()
        {
            InitializeComponent();
        }
    }
}
