using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Interface.Invoice;
using Caliburn.Micro;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Quabevo.View.Invoice.Views
{
    /// <summary>
    /// InvoiceListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class InvoiceListManagerView : UserControl
    {
        /// <summary>
        /// Invoice list with a search panel that expands when its toggle is checked.
        /// </summary>
        public InvoiceListManagerView()
        {
            InitializeComponent();
        }

        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            // SearchPanel lives inside the SearchControl template, so it is found through the
            // visual tree rather than by field.
            if (!(CommonVisualTreeHelper.GetVisualChildByName(SearchControl, "SearchPanel") is Core.WPF.Infrastructure.Controls.FlowWrapPanel panel))
                return;
            var sb = new Storyboard();
            var da = new DoubleAnimation();
            // Half-second animation that eases in and out, a quarter of the time each way.
            da.Duration = new Duration(new System.TimeSpan(0, 0, 0, 0, 500));
            // Animates from the laid-out ActualHeight to the height the content needs, to expand the panel.
            double fromHeight = panel.ActualHeight;
            panel.Height = double.NaN;
            panel.Measure(new Size(panel.ActualWidth, double.PositiveInfinity));
            da.From = fromHeight;
            da.To = panel.DesiredSize.Height;
            //加速度控制  
            da.AccelerationRatio = 0.25;
            //减速度控制  
            da.DecelerationRatio = 0.25;
            sb.Children.Add(da);
            Storyboard.SetTarget(da, panel);
            Storyboard.SetTargetProperty(da, new PropertyPath("(FrameworkElement.Height)"));
            sb.Begin();
        }
    }
}
