using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.View.PurchaseRequisitionBill.Views
{
    /// <summary>
    /// Interaction logic for PurchaseRequisitionBillListManagerView.xaml
    /// </summary>
    public partial class PurchaseRequisitionBillListManagerView : UserControl
    {
        public PurchaseRequisitionBillListManagerView()
        {
            InitializeComponent();
        }

        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            // SearchPanel lives in SearchControl's template, so it is null until the template is
            // applied.
            var itemContainer = CommonVisualTreeHelper.GetVisualChildByName(SearchControl, "SearchPanel") as FlowWrapPanel;
            if (itemContainer == null)
            {
                return;
            }

            // Over 0.5 s, animates from the laid-out ActualHeight to the height the content needs,
            // easing the first and last quarter.
            double fromHeight = itemContainer.ActualHeight;
            itemContainer.Height = double.NaN;
            itemContainer.Measure(new Size(itemContainer.ActualWidth, double.PositiveInfinity));
            var animation = new DoubleAnimation
            {
                Duration = new Duration(System.TimeSpan.FromSeconds(0.5)),
                From = fromHeight,
                To = itemContainer.DesiredSize.Height,
                AccelerationRatio = 0.25,
                DecelerationRatio = 0.25
            };

            var storyboard = new Storyboard();
            storyboard.Children.Add(animation);

            Storyboard.SetTarget(animation, itemContainer);
            Storyboard.SetTargetProperty(animation, new PropertyPath(HeightProperty));

            // The storyboard holds the end value after finishing, so later direct Height
            // assignments have no visible effect.
            storyboard.Begin();
        }
    }
}
