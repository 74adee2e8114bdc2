/*
 * Code-behind for the partial read-only contract detail view; it only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Contract.Views
{
    /// <summary>
    /// Interaction logic for PartReadContractDetailView.xaml
    /// </summary>
    public partial class PartReadContractDetailView : UserControl
    {
        public PartReadContractDetailView()
        {
            InitializeComponent();
        }
    }
}
