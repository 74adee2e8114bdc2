/*
 * User-control code-behind that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Quabevo.View.Report.Views
{
    public partial class ContainerReportManagerView : UserControl
    {
        public ContainerReportManagerView()
        {
            InitializeComponent();
        }
    }
}
