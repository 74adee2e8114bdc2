/*
 * Code-behind for a window; everything it shows is declared in XAML, and the constructor just
 * builds that tree.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Quabevo.View.InquireBill.Views
{
    /// <summary>
    /// InquireBillSplitDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class InquireBillSplitDetailView : Window
    {
        public InquireBillSplitDetailView()
        {
            InitializeComponent();
        }
    }
}
