/*
 * Code-behind for the quote bill selection list user control; its constructor only loads its XAML
 * content.
 */
using System.Windows.Controls;



namespace Quabevo.View.QuoteBill.Views
{
	
    /// <summary>
    /// QuoteBillSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class QuoteBillSelectionListManagerView : UserControl
    {

        public QuoteBillSelectionListManagerView()
        {
            InitializeComponent();
        }
    }
}
