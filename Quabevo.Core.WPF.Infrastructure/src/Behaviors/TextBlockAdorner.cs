/*
 * Adorner that draws one styled TextBlock over the element it adorns. It hosts the TextBlock as
 * its only visual child and arranges it to fill the adorner's whole area.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class TextBlockAdorner : Adorner
    {
        private readonly TextBlock m_TextBlock;

        public TextBlockAdorner(UIElement adornedElement, string label, Style labelStyle)
            : base(adornedElement)
        {
            m_TextBlock = new TextBlock {Style = labelStyle, Text = label};
            AddVisualChild(m_TextBlock);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // An unbounded height becomes 500 so the adorner can return a finite size. The
            // constraint itself is returned, so the adorner takes all the space offered rather
            // than the text's own size.
            if (constraint.Height == Double.PositiveInfinity)
                constraint.Height = 500;

            m_TextBlock.Measure(constraint);
            return constraint;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            m_TextBlock.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            return m_TextBlock;
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }
    }
}
