/*
 * User control code-behind; its constructor loads the XAML markup and adds no behaviour of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Quabevo.View.InquireBill.Views
{
    public partial class ReadInquireBillDetailView : UserControl
    {
        public ReadInquireBillDetailView()
        {
            InitializeComponent();
        }
    }
}
