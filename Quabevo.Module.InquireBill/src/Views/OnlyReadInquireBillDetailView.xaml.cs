/*
 * Code-behind for the read-only inquiry bill detail window, which only loads its XAML through
 * InitializeComponent.
 */
using System.Windows;

namespace Quabevo.Module.InquireBill.Views
{
    /// <summary>
    /// [询价单只读详细视图]
    /// </summary>
    public partial class OnlyReadInquireBillDetailView : Window
    {
        public OnlyReadInquireBillDetailView()
        {
            InitializeComponent();
        }
    }
}
