using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Quabevo.View.Base.Common
{
    /// <summary>
    /// The expand animation the list views play on their search panel when its "more" toggle is
    /// checked.
    /// </summary>
    internal static class SearchPanelAnimation
    {
        /// <summary>
        /// Animates the panel's Height over 0.5 s, easing in over the first quarter and out over
        /// the last, from its laid-out ActualHeight to the height its content asks for once a set
        /// Height is cleared. A Height that was never set is NaN, which the animation cannot start
        /// from. With excludeVerticalMargin the end value is less the panel's top and bottom
        /// Margin. The storyboard targets the element object itself, so it begins without a
        /// namescope, and with the default fill it holds Height at the end value afterwards.
        /// </summary>
        internal static void Expand(FrameworkElement panel, bool excludeVerticalMargin = false)
        {
            double fromHeight = panel.ActualHeight;
            panel.Height = double.NaN;
            panel.Measure(new Size(panel.ActualWidth, double.PositiveInfinity));
            double toHeight = panel.DesiredSize.Height;
            if (excludeVerticalMargin)
            {
                toHeight = toHeight - panel.Margin.Top - panel.Margin.Bottom;
            }

            var storyboard = new Storyboard();
            var animation = new DoubleAnimation
            {
                Duration = new Duration(TimeSpan.FromSeconds(0.5)),
                From = fromHeight,
                To = toHeight,
                AccelerationRatio = 0.25,
                DecelerationRatio = 0.25
            };
            storyboard.Children.Add(animation);
            Storyboard.SetTarget(animation, panel);
            Storyboard.SetTargetProperty(animation, new PropertyPath(FrameworkElement.HeightProperty));
            storyboard.Begin();
        }
    }
}
