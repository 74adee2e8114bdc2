using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Quabevo.Data.Entity;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;
using System.Windows.Media.Animation;
using System;

namespace Quabevo.View.QuoteBill.Views
{
    /// <summary>
    /// 报价单管理 的交互逻辑
    /// </summary>
    public partial class QuoteBillListManagerView : UserControl
    {
        public QuoteBillListManagerView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Animates the search panel's Height from its current rendered ActualHeight to the
        /// height its content needs when more search options are shown.
        /// </summary>
        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            // 查找控件 SearchPanel
            FlowWrapPanel searchPanel = CommonVisualTreeHelper.GetVisualChildByName(this.SearchControl, "SearchPanel") as FlowWrapPanel;
            // Does nothing if the named panel is not found in the visual tree of the search
            // control.
            if (searchPanel == null)
            {
                return;
            }

            Storyboard sb = new Storyboard();
            DoubleAnimation da = new DoubleAnimation();
            Duration d = new Duration(TimeSpan.FromSeconds(0.5));
            da.Duration = d;
            double fromHeight = searchPanel.ActualHeight;
            searchPanel.Height = double.NaN;
            searchPanel.Measure(new Size(searchPanel.ActualWidth, double.PositiveInfinity));
            da.From = fromHeight;
            da.To = searchPanel.DesiredSize.Height;
            // Accelerates over the first quarter and decelerates over the last quarter of the 0.5
            // s, so about 0.125 s each.
            da.AccelerationRatio = 0.25;
            da.DecelerationRatio = 0.25;
            sb.Children.Add(da);
            Storyboard.SetTarget(da, searchPanel);
            Storyboard.SetTargetProperty(da, new PropertyPath("(FrameworkElement.Height)"));
            sb.Begin();
        }
    }
}
