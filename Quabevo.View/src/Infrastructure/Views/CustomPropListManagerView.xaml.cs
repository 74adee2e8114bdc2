/*
 * Code-behind for the CustomPropListManagerView window; the constructor only loads its
 * XAML-defined content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// Interaction logic for CustomPropListManagerView.xaml
    /// </summary>
    public partial class CustomPropListManagerView : Window
    {
        public CustomPropListManagerView()
        {
            InitializeComponent();
        }
    }
}
