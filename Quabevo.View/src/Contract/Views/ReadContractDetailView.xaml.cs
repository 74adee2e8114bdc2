/*
 * Code-behind for the read-only contract detail view; it only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Contract.Views
{
    /// <summary>
    /// ReadContractDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadContractDetailView : UserControl
    {
        public ReadContractDetailView()
        {
            InitializeComponent();
        }
    }
}
