/*
 * Code-behind for a window that only runs InitializeComponent to build its XAML-declared content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Quabevo.View.InquireBill.Views
{
    public partial class OnlyReadInquireBillDetailView : Window
    {
        public OnlyReadInquireBillDetailView()
        {
            InitializeComponent();
        }
    }
}
