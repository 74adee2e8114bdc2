/*
 * A WPF user control whose only logic is loading its XAML-declared layout when constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Module.Report.Views
{
    /// <summary>
    /// Interaction logic for ContainerReportManagerView.xaml
    /// </summary>
    public partial class ContainerReportManagerView : UserControl
    {
        public ContainerReportManagerView()
        {
            // Builds the XAML-defined elements; fields for named elements stay null until this
            // call.
            InitializeComponent();
        }
    }
}
