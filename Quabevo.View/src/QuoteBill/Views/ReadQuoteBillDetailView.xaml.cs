/*
 * Code-behind for the read-only quote bill detail user control; its constructor only loads XAML
 * content.
 */
using System.Windows.Controls;



namespace Quabevo.View.QuoteBill.Views
{
	
    /// <summary>
    /// ReadQuoteBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadQuoteBillDetailView : UserControl
    {
      
        public ReadQuoteBillDetailView()
        {
            InitializeComponent();
        }
    }
}
