/*
 * Keeps a Popup placed at its target when the target's window moves or an enclosing ScrollViewer
 * scrolls. Setting the attached PopupPlacementTarget on the Popup subscribes handlers to those two
 * events, and each handler nudges HorizontalOffset away and back, which makes the popup recompute
 * its position.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Common.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class AdjustPopupBehavior
    {
        #region PopupPlacementTarget 依附属性
        /// <summary>
        /// 标识 PopupPlacementTarget 依附属性。
        /// 在目标元素下弹出另一个元素以满足“总是Popup超出窗体边界”的问题。
        /// </summary>
        public static readonly DependencyProperty PopupPlacementTargetProperty =
            DependencyProperty.RegisterAttached("PopupPlacementTarget", typeof(DependencyObject), typeof(AdjustPopupBehavior), new UIPropertyMetadata(null, PopupPlacementTargetChange));


        public static DependencyObject GetPopupPlacementTarget(DependencyObject obj)
        {
            return (DependencyObject)obj.GetValue(PopupPlacementTargetProperty);
        }

        public static void SetPopupPlacementTarget(DependencyObject obj, DependencyObject value)
        {
            obj.SetValue(PopupPlacementTargetProperty, value);
        }
        #endregion

        /// <summary>
        /// Acts only on a non-null new value, and looks up the window and ScrollViewer at that
        /// moment; a target not yet in a window tree gets no LocationChanged hook, since
        /// Window.GetWindow then returns null.
        /// </summary>
        private static void PopupPlacementTargetChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                var placementTarget = e.NewValue as DependencyObject;
                var pop = d as Popup;
                var targetwindow = Window.GetWindow(placementTarget);
                if (targetwindow != null)
                {
                    targetwindow.LocationChanged += (sender, args) =>
                    {
                        // Offset 10 becomes 11, then 10 again: the net value is unchanged, but
                        // each assignment makes the popup place itself anew relative to the
                        // target.
                        double offset = pop.HorizontalOffset;
                        pop.HorizontalOffset = offset + 1.0;
                        pop.HorizontalOffset = offset;
                    };
                }
                var scrollViewer = placementTarget.FindAncestor<ScrollViewer>();
                if (scrollViewer != null)
                {
                    scrollViewer.ScrollChanged += (sender, args) =>
                    {
                        double offset = pop.HorizontalOffset;
                        pop.HorizontalOffset = offset + 1.0;
                        pop.HorizontalOffset = offset;
                    };
                }
            }
        }
    }
}
