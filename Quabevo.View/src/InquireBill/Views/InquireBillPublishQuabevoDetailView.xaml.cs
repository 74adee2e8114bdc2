/*
 * Code-behind for a window whose constructor only loads its XAML layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Quabevo.View.InquireBill.Views
{
    public partial class InquireBillPublishQuabevoDetailView : Window
    {
        public InquireBillPublishQuabevoDetailView()
        {
            InitializeComponent();
        }
    }
}
