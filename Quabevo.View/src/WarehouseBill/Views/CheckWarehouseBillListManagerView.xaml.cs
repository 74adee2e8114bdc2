using System.Windows;
using System.Windows.Media.Animation;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.View.WarehouseBill.Views
{
	public partial class CheckWarehouseBillListManagerView
	{
		public CheckWarehouseBillListManagerView()
		{
			InitializeComponent();
		}

		private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
		{
			// The panel is created from the DataTemplate, so it is looked up by name at run time.
			var searchPanel =
				CommonVisualTreeHelper.GetVisualChildByName(SearchControl, "SearchPanel") as FlowWrapPanel;
			if (searchPanel == null) return;
			var animation = new Storyboard();
			var animation1 = new DoubleAnimation();
			Duration duration = new Duration(System.TimeSpan.FromSeconds(0.5));
			animation1.Duration = duration;
			double fromHeight = searchPanel.ActualHeight;
			searchPanel.Height = double.NaN;
			searchPanel.Measure(new Size(searchPanel.ActualWidth, double.PositiveInfinity));
			animation1.From = fromHeight;
			// The default fill holds Height at the content's height after the 0.5 s run ends.
			animation1.To = searchPanel.DesiredSize.Height;
			animation1.AccelerationRatio = 0.25;
			animation1.DecelerationRatio = 0.25;
			animation.Children.Add(animation1);
			//声明将变化应用到那个控件  
			Storyboard.SetTarget(animation1, searchPanel);
			//声明此次改变是应用到控件的属性为Height  
			Storyboard.SetTargetProperty(animation1, new PropertyPath("(FrameworkElement.Height)"));
			animation.Begin();
		}
	}
}
