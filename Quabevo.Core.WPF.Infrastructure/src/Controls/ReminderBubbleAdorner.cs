/*
 * Draws a ReminderBubble over a UIElement as the adorner's only visual child, arranged across the
 * adorned element's full bounds. The bubble's DataContext is the adorned element itself, so its
 * style can bind to that element's properties. One constructor applies the resource keyed
 * DefaultReminderBubbleStyle. The other takes a style key and also sets the bubble's width to the
 * measured width of the element's Tag text.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    public class ReminderBubbleAdorner : Adorner
    {
        ReminderBubble _bubble;

        public ReminderBubbleAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            _bubble = new ReminderBubble();

            // FindResource throws when the key cannot be resolved, so construction fails if this
            // style is not found.
            var defaultStyle = (Style)this.FindResource("DefaultReminderBubbleStyle");

            _bubble.Style = defaultStyle;

            _bubble.DataContext = adornedElement;
            AddVisualChild(_bubble);
        }

        public ReminderBubbleAdorner(UIElement adornedElement, string strStyle)
            : base(adornedElement)
        {
            _bubble = new ReminderBubble();

            var defaultStyle = (Style)this.FindResource(strStyle);

            _bubble.Style = defaultStyle;

            _bubble.DataContext = adornedElement;

            // Width is set before the bubble joins the visual tree, so the first layout pass
            // already uses it.
            AdjustWidth(adornedElement);
            AddVisualChild(_bubble);
        }

        /// <summary>
        /// Measures the Tag text with a fresh TextBlock's default font settings and the current
        /// thread culture. It returns without changing anything when the element is not a
        /// FrameworkElement or its Tag is null.
        /// </summary>
        private void AdjustWidth(UIElement adornedElement)
        {
            var element = adornedElement as FrameworkElement;
            TextBlock textBlock = new TextBlock();

            if (element == null || element.Tag == null)
            {
                return;
            }
            textBlock.Text = element.Tag.ToString();

            var typeface = new Typeface(textBlock.FontFamily,
                textBlock.FontStyle,
                textBlock.FontWeight,
                textBlock.FontStretch);

            var _formattedText = new FormattedText(
                textBlock.Text,
                Thread.CurrentThread.CurrentCulture,
                textBlock.FlowDirection,
                typeface,
                textBlock.FontSize,
                textBlock.Foreground);

            // An explicit Width holds even though ArrangeOverride offers the bubble the whole
            // adorned area.
            _bubble.Width = _formattedText.Width;
        }

        /// <summary>
        /// Always one child: the bubble.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                return 1;
            }
        }
        /// <summary>
        /// The index is ignored, because the only valid index is 0.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return _bubble;
        }
        /// <summary>
        /// Places the bubble at the adorned element's origin over the full arranged size and
        /// reports that same size back.
        /// </summary>
        protected override Size ArrangeOverride(
          Size arrangeBounds)
        {
            _bubble.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
    }
}
