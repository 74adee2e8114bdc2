using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;


namespace Quabevo.View.InquireBill.Views
{
    /// <summary>
    /// 询价列表管理view
    /// </summary>
    public partial class InquireBillListManagerView : UserControl
    {
        public InquireBillListManagerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the expand toggle is checked; the panel is looked up by name in the search
        /// control's visual tree, so renaming it in the template disables this.
        /// </summary>
        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            var panel = CommonVisualTreeHelper.GetVisualChildByName(this.SearchControl, "SearchPanel") as FlowWrapPanel;
            #region 动画效果
            // Before the template is applied the lookup finds nothing, so the toggle just works
            // without animation.
            if (panel == null)
            {
                return;
            }
            var storyboard = new Storyboard();
            var animation = new DoubleAnimation();
            Duration duration = new Duration(TimeSpan.FromSeconds(.5));
            animation.Duration = duration;
            // Animates from the panel's laid-out ActualHeight to the height its content needs.
            double fromHeight = panel.ActualHeight;
            panel.Height = double.NaN;
            panel.Measure(new Size(panel.ActualWidth, double.PositiveInfinity));
            animation.From = fromHeight;
            animation.To = panel.DesiredSize.Height;
            animation.AccelerationRatio = .25;
            animation.DecelerationRatio = .25;
            storyboard.Children.Add(animation);
            Storyboard.SetTarget(animation, panel);
            Storyboard.SetTargetProperty(animation, new PropertyPath("(FrameworkElement.Height)"));
            storyboard.Begin();
            #endregion
        }
    }
}
