/*
 * Code-behind for the AddressSelectionControlView user control; the constructor only loads its
 * XAML-defined content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// Interaction logic for AddressSelectionControlView.xaml
    /// </summary>
    public partial class AddressSelectionControlView : UserControl
    {
        public AddressSelectionControlView()
        {
            InitializeComponent();
        }
    }
}
