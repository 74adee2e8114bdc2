/*
 * Code-behind for a window whose content comes entirely from its XAML through InitializeComponent.
 */
namespace Quabevo.View.Infrastructure.Views
{
    using Microsoft.Windows.Controls;
    using System.Windows;

    public partial class ContacterDetaiWinlView : Window
    {
        public ContacterDetaiWinlView()
        {
            InitializeComponent();
        }
    }
}
