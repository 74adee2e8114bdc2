/*
 * A wrap panel that reports through IsWrapped whether its children laid side by side would be
 * wider than the panel's own desired width.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    public class FlowWrapPanel : WrapPanel
    {
        public static readonly DependencyProperty IsWrappedProperty = DependencyProperty.Register("IsWrapped", typeof(bool), typeof(FlowWrapPanel), new PropertyMetadata(false));

        public bool IsWrapped
        {
            get { return (bool)GetValue(IsWrappedProperty); }
            set { SetValue(IsWrappedProperty, value); }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double width = 0;
            foreach (var child in Children)
            {
                width += (child as UIElement).DesiredSize.Width;
            }
            // For example, children wanting 100, 150 and 120 sum to 370; against a desired width
            // of 300 this sets IsWrapped to true.
            IsWrapped = width > this.DesiredSize.Width;
            return base.ArrangeOverride(finalSize);
        }
    }
}
