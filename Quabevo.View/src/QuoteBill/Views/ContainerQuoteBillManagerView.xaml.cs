/*
 * Code-behind for the container quote bill manager user control; its constructor only loads the
 * XAML-defined content.
 */
using System.Windows.Controls;



namespace Quabevo.View.QuoteBill.Views
{
	
    /// <summary>
    /// ContainerQuoteBillManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ContainerQuoteBillManagerView : UserControl
    {

        public ContainerQuoteBillManagerView()
        {
            InitializeComponent();
        }
    }
}
