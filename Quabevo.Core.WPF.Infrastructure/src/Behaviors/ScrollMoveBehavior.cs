/*
 * Two attached boolean properties that move a ScrollViewer. IsMoveLeftWhenActived scrolls a
 * ScrollViewer to its left end at once, and for any other element it waits for Loaded and then
 * scrolls the first ScrollViewer found in its visual tree. IsAlwaysScrollToBottom does its work in
 * the coerce callback, scrolling to the bottom whenever the value is coerced as true; its changed
 * callback is empty.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Extensions;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    /// <summary>
    /// ScrollViewer movement behavior.
    /// </summary>
    public class ScrollMoveBehavior
    {
        #region Register Attach Property

        public static readonly DependencyProperty IsMoveLeftWhenActivedProperty =
            DependencyProperty.RegisterAttached(
                "IsMoveLeftWhenActived",
                typeof(bool),
                typeof(ScrollMoveBehavior),
                new UIPropertyMetadata(
                    false,
                    IsMoveLeftWhenActivedPropertyChanged));

        #endregion Register Attach Property

        #region Attach Property Member

        public static bool GetIsMoveLeftWhenActived(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsMoveLeftWhenActivedProperty);
        }

        public static void SetIsMoveLeftWhenActived(DependencyObject obj, bool value)
        {
            obj.SetValue(IsMoveLeftWhenActivedProperty, value);
        }

        /// <summary>
        /// The new value is not checked, so any change of the property runs the scroll or wires the
        /// Loaded handler.
        /// </summary>
        private static void IsMoveLeftWhenActivedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ScrollViewer == false)
            {
                d.SaftyInvoke<FrameworkElement>(element =>
                {
                    // Loaded can fire more than once, for example when the element is removed and
                    // added to the tree again, and the scroll repeats each time.
                    element.Loaded += (_, __) =>
                    {
                        // Template parts such as an inner ScrollViewer exist only once the visual
                        // tree is built, which is why the search waits for Loaded.
                        var view = d.FindVisualChild<ScrollViewer>();

                        if (view == null) return;

                        view.ScrollToLeftEnd();
                    };
                });
            }
            else
            {
                d.SaftyInvoke<ScrollViewer>(scrollViewer => scrollViewer.ScrollToLeftEnd());
            }
        }

        #endregion Attach Property Member

        #region Register Attach Property

        public static readonly DependencyProperty IsAlwaysScrollToBottomProperty =
            DependencyProperty.RegisterAttached(
                "IsAlwaysScrollToBottom",
                typeof(bool),
                typeof(ScrollMoveBehavior),
                new UIPropertyMetadata(
                    false,
                    new PropertyChangedCallback(IsAlwaysScrollToBottomChanged), IsAlwaysScrollToBottomCoerceChanged));

        #endregion Register Attach Property

        #region Attach Property Member

        public static bool GetIsAlwaysScrollToBottom(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsAlwaysScrollToBottomProperty);
        }

        public static void SetIsAlwaysScrollToBottom(DependencyObject obj, bool value)
        {
            obj.SetValue(IsAlwaysScrollToBottomProperty, value);
        }

        private static void IsAlwaysScrollToBottomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Coercion runs on every set of the value, even when it does not change, while the changed
        /// callback runs only on a real change. Setting true twice therefore scrolls to the bottom
        /// twice.
        /// </summary>
        private static object IsAlwaysScrollToBottomCoerceChanged(DependencyObject d, object basevalue)
        {
            bool isAlwaysScrollToBottom;

            // A boxed bool turns into "True" or "False", which TryParse reads back; a false value
            // leaves the scroll position alone.
            if (Boolean.TryParse(basevalue.ToString(), out isAlwaysScrollToBottom))
            {
                if (isAlwaysScrollToBottom)
                {
                    d.SaftyInvoke<ScrollViewer>(scrollViewer => scrollViewer.ScrollToBottom());
                }
            }

            // The base value is returned unchanged, so coercion never alters the property and
            // serves only as a hook.
            return basevalue;
        }

        #endregion Attach Property Member
    }
}
