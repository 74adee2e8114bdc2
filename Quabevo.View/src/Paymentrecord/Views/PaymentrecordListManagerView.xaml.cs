using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;
using System.Windows.Media.Animation;

namespace Quabevo.View.Paymentrecord.Views
{
    /// <summary>
    /// PaymentrecordListManagerView
    /// </summary>
    public partial class PaymentrecordListManagerView : UserControl
    {
        public PaymentrecordListManagerView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 高级查询按钮选中进方法
        /// </summary>
        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            // SearchPanel lives inside the ContentTemplate, so it is found by walking the visual
            // tree; it is null until the template is applied.
            FlowWrapPanel searchPanel = CommonVisualTreeHelper.GetVisualChildByName(this.SearchControl, "SearchPanel") as FlowWrapPanel;
            if (searchPanel == null)
                return;
            // Animates Height from its current value to its full content height over half a second, easing in
            // and out for the first and last quarter.
            Storyboard storyboard = new Storyboard();
            DoubleAnimation doubleAnimation = new DoubleAnimation();
            Duration duration = new Duration(TimeSpan.FromSeconds(0.5));
            doubleAnimation.Duration = duration;
            double fromHeight = searchPanel.ActualHeight;
            searchPanel.Height = double.NaN;
            searchPanel.Measure(new Size(searchPanel.ActualWidth, double.PositiveInfinity));
            doubleAnimation.From = fromHeight;
            doubleAnimation.To = searchPanel.DesiredSize.Height;
            doubleAnimation.AccelerationRatio = 0.25;
            doubleAnimation.DecelerationRatio = 0.25;
            storyboard.Children.Add(doubleAnimation);
            Storyboard.SetTarget(doubleAnimation, searchPanel);
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("(FrameworkElement.Height)"));
            storyboard.Begin();
        }
    }
}
