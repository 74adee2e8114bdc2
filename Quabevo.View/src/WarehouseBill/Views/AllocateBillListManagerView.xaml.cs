using System.Windows;
using System.Windows.Media.Animation;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.View.WarehouseBill.Views
{
    public partial class AllocateBillListManagerView
    {
        public AllocateBillListManagerView()
        {
            InitializeComponent();
        }

        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            // SearchPanel lives inside the ContentTemplate, so it gets no generated field and must
            // be found in the visual tree; null until the template is applied.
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
            animation1.To = searchPanel.DesiredSize.Height;
            // With 0.25 each over 0.5 s, the first and last 0.125 s ease in and out.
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
