/*
 * A content control with two extra slots, TopContent and BottomContent, besides its main Content.
 * Its template is expected to contain a ScrollViewer named PART_ScrollViewer, which callers reach
 * through the ScrollViewer property.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    [TemplatePart(Name = ElementScrollViewer, Type = typeof(ScrollViewer))]
    public class BillViewer : ContentControl
    {
        private const string ElementScrollViewer = "PART_ScrollViewer";

        public ScrollViewer ScrollViewer
        {
            // The part is looked up on each get. It returns null before the template is applied,
            // when the template has no part with that name, or when that part is not a
            // ScrollViewer.
            get { return GetTemplateChild(ElementScrollViewer) as ScrollViewer; }
        }

        public static readonly DependencyProperty TopContentProperty;
        public static readonly DependencyProperty BottomContentProperty;

        static BillViewer()
        {

            TopContentProperty = DependencyProperty.Register("TopContent", typeof(object), typeof(BillViewer), new UIPropertyMetadata(null));
            BottomContentProperty = DependencyProperty.Register("BottomContent", typeof(object), typeof(BillViewer), new UIPropertyMetadata(null));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BillViewer), new FrameworkPropertyMetadata(typeof(BillViewer)));

        }


        public object TopContent
        {
            get { return GetValue(TopContentProperty); }
            set { SetValue(TopContentProperty, value); }
        }

        public object BottomContent
        {
            get { return GetValue(BottomContentProperty); }
            set { SetValue(BottomContentProperty, value); }
        }
    }
}
