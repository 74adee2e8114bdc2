/*
 * Code-behind for the read-only quote bill detail window; its constructor only loads the
 * XAML-defined layout.
 */
using System.Windows;



namespace Quabevo.View.QuoteBill.Views
{
	
    /// <summary>
    /// OnlyReadQuoteBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class OnlyReadQuoteBillDetailView : Window
    {

        public OnlyReadQuoteBillDetailView()
        {
            InitializeComponent();
           
        }
    }
}
