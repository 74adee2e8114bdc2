/*
 * Code-behind for the selection list manager view; its constructor only loads the content declared
 * in XAML.
 */
using System.Windows.Controls;

namespace Quabevo.Module.InquireBill.Views
{
    /// <summary>
    /// InquireBillSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class InquireBillSelectionListManagerView : UserControl
    {
        public InquireBillSelectionListManagerView()
        {
            InitializeComponent();
        }
    }
}
