using System.Windows;
using System.Windows.Controls;
using Quabevo.View.Contract.ViewModels;
using Quabevo.View.Interface.Contract;
using System.Windows.Media.Animation;
using Quabevo.Core.Infrastructure.Helpers;
using System;
using Quabevo.Core.WPF.Common;

namespace Quabevo.View.Contract.Views
{
    /// <summary>
    /// ContractListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ContractListManagerView : UserControl
    {
        public ContractListManagerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 高级搜索按钮Checked事件
        /// </summary>
        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {

            // SearchPanel lives inside the ContentControl template, so it is found by walking the
            // visual tree; before the template is applied it is null and nothing animates.
            var stackPanel = CommonVisualTreeHelper.GetVisualChildByName(SearchControl, "SearchPanel") as Quabevo.Core.WPF.Infrastructure.Controls.FlowWrapPanel;

            if (stackPanel == null)
                return;

            Storyboard storyboard = new Storyboard();

            DoubleAnimation doubleAnimation = new DoubleAnimation();

            Duration duration = new Duration(TimeSpan.FromSeconds(.5));

            doubleAnimation.Duration = duration;

            // Animates from the laid-out ActualHeight to the height the content needs over half a
            // second, with a quarter of the time easing in and a quarter easing out.
            double fromHeight = stackPanel.ActualHeight;
            stackPanel.Height = double.NaN;
            stackPanel.Measure(new Size(stackPanel.ActualWidth, double.PositiveInfinity));
            doubleAnimation.From = fromHeight;
            doubleAnimation.To = stackPanel.DesiredSize.Height;
            doubleAnimation.AccelerationRatio = 0.25;
            doubleAnimation.DecelerationRatio = 0.25;

            storyboard.Children.Add(doubleAnimation);

            Storyboard.SetTarget(doubleAnimation, stackPanel);

            // Height is targeted by property path, so the animation holds Height at the final
            // value after it ends.
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("(FrameworkElement.Height)"));

            storyboard.Begin();
        }
    }
}
