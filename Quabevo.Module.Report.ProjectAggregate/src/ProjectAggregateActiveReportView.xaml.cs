/*
 * A WPF user control whose constructor only loads its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Quabevo.Module.Report.ProjectAggregate
{
	public partial class ProjectAggregateActiveReportView : UserControl
	{
		public ProjectAggregateActiveReportView()
		{
			InitializeComponent();
		}
	}
}
