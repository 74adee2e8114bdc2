/*
 * An adorner that draws a 12-pixel filled circle centred on the adorned element's top-right
 * corner, shown or hidden through ShowAdorner and HideAdorner.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    public class NotifyAdorner : Adorner
    {
        private VisualCollection _visuals;
        private Ellipse tipContent;
        private Canvas _grid;
        
        public NotifyAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            _visuals = new VisualCollection(this);
            tipContent = new Ellipse();
            tipContent.Width = tipContent.Height = 12;
            Brush b = Application.Current.TryFindResource("MainOrangeBrush") as Brush;
            // The fill comes from the MainOrangeBrush application resource when one is found,
            // otherwise from a fixed opaque solid color; Application.Current is dereferenced, so
            // it must exist.
            tipContent.Fill = b ?? new SolidColorBrush(Color.FromArgb(255, 255, 109, 30));
            _grid = new Canvas();
            _grid.Children.Add(tipContent);
            _visuals.Add(_grid);
        }

        public void ShowAdorner()
        {
            tipContent.Visibility = Visibility.Visible;
        }

        public void HideAdorner()
        {
            // Hidden keeps the circle in layout, so hiding does not change arrangement.
            tipContent.Visibility = Visibility.Hidden;
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return _visuals.Count;
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _visuals[index];
        }

        protected override Size MeasureOverride(Size constraint)
        {
            return base.MeasureOverride(constraint);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _grid.Arrange(new Rect(finalSize));
            // With a final width of 100, the margin is (94, -6), so the circle spans 94 to 106
            // across and -6 to 6 down, centred on the corner.
            tipContent.Margin = new Thickness(finalSize.Width - tipContent.Width / 2, -tipContent.Height / 2, 0, 0);
            return base.ArrangeOverride(finalSize);
        }
    }
}
