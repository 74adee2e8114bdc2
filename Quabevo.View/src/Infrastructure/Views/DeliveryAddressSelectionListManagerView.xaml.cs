/*
 * Code-behind for a user control whose only logic is loading its XAML-defined layout when it is
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Quabevo.View.Infrastructure.Views
{
    public partial class DeliveryAddressSelectionListManagerView : UserControl
    {
        public DeliveryAddressSelectionListManagerView()
        {
            InitializeComponent();
        }
    }
}
