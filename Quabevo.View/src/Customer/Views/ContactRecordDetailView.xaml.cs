/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined layout and adds
 * no behavior.
 */
using System.Windows.Controls;

namespace Quabevo.View.Customer.Views
{
    /// <summary>
    /// Interaction logic for ContactRecordDetailView.xaml
    /// </summary>
    public partial class ContactRecordDetailView : UserControl
    {
        public ContactRecordDetailView()
        {
            InitializeComponent();
        }
    }
}
