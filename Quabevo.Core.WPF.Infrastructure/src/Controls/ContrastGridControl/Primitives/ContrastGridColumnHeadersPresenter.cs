/*
 * Mirrors the horizontal scroll metrics of the ScrollViewer in the control template into
 * dependency properties on the header presenter, so templates or the surrounding grid can bind to
 * them. OnApplyTemplate looks up the template part and moves the Loaded and SizeChanged handlers
 * from any earlier viewer to the new one. Both handlers call SyncScrollProperty, which copies
 * ViewportWidth, ScrollableWidth and ComputedHorizontalScrollBarVisibility from the viewer.
 * HorizontalOffset is not copied from the viewer; callers or bindings set it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Quabevo.Core.WPF.Infrastructure.Controls.ContrastGridControl.Primitives
{
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System;

    /// <summary>
    /// The template should supply a ScrollViewer named PART_ScrollViewer; without one the presenter
    /// still works, but its scroll properties keep their defaults.
    /// </summary>
    [TemplatePart(Name =ElementScrollViewer, Type = typeof(ScrollViewer))]
    public class ContrastGridColumnHeadersPresenter : ItemsControl
    {
        private const string ElementScrollViewer = "PART_ScrollViewer";
        private ScrollViewer _scrollViewerControl;

        #region Dependency Properties
        public static readonly DependencyProperty HorizontalOffsetProperty =
            DependencyProperty.Register("HorizontalOffset",
            typeof(Double),
            typeof(ContrastGridColumnHeadersPresenter),
            new UIPropertyMetadata(0.0));

        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        public static readonly DependencyProperty ViewportWidthProperty =
        DependencyProperty.Register("ViewportWidth",
        typeof(Double),
        typeof(ContrastGridColumnHeadersPresenter),
        new UIPropertyMetadata(0.0));

        /// <summary>
        /// Only SyncScrollProperty assigns this, through the private setter, so it stays 0 until
        /// the viewer has loaded.
        /// </summary>
        public double ViewportWidth
        {
            get { return (double)GetValue(ViewportWidthProperty); }
            private set { SetValue(ViewportWidthProperty, value); }
        }

        public static readonly DependencyProperty ScrollableWidthProperty =
            DependencyProperty.Register("ScrollableWidth",
            typeof(Double),
            typeof(ContrastGridColumnHeadersPresenter),
            new UIPropertyMetadata(0.0));

        public double ScrollableWidth
        {
            get { return (double)GetValue(ScrollableWidthProperty); }
            private set { SetValue(ScrollableWidthProperty, value); }
        }

        /// <summary>
        /// Defaults to Visible, so before the viewer loads, or when there is no viewer part,
        /// anything bound to it shows the scrollbar.
        /// </summary>
        public static readonly DependencyProperty ComputedHorizontalScrollBarVisibilityProperty =
            DependencyProperty.Register("ComputedHorizontalScrollBarVisibility",
            typeof(Visibility),
            typeof(ContrastGridColumnHeadersPresenter),
            new UIPropertyMetadata(Visibility.Visible));

        public Visibility ComputedHorizontalScrollBarVisibility
        {
            get { return (Visibility)GetValue(ComputedHorizontalScrollBarVisibilityProperty); }
            set { SetValue(ComputedHorizontalScrollBarVisibilityProperty, value); }
        }
        #endregion

        public override void OnApplyTemplate()
        {
            // Unhooks the previous viewer before the template is reapplied, so a discarded viewer
            // keeps no handlers pointing at this control and a reused one is not subscribed twice.
            if (_scrollViewerControl != null)
            {
                _scrollViewerControl.SizeChanged -= _scrollViewerControl_SizeChanged;
                _scrollViewerControl.Loaded -= _scrollViewerControl_Loaded;
            }
            
            base.OnApplyTemplate();

            // The as cast turns a missing or differently typed part into null instead of an
            // exception.
            _scrollViewerControl = GetTemplateChild(ElementScrollViewer) as ScrollViewer;

            if (_scrollViewerControl != null)
            {
                _scrollViewerControl.SizeChanged += _scrollViewerControl_SizeChanged;
                // Loaded gives the first sync once layout has produced real widths, and
                // SizeChanged keeps the values current on later resizes.
                _scrollViewerControl.Loaded += _scrollViewerControl_Loaded;
            }
        }

        /// <summary>
        /// Loaded事件 - 计算横向滚动条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _scrollViewerControl_Loaded(object sender, RoutedEventArgs e)
        {
            SyncScrollProperty();
        }

        /// <summary>
        /// SizeChanged事件 - 重新计算横向滚动条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _scrollViewerControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SyncScrollProperty();
        }

        /// <summary>
        /// 重新计算横向滚动条
        /// </summary>
        private void SyncScrollProperty()
        {
            // The field is never null here, because only handlers attached to that viewer call
            // this method. For example, 300 px of content in a 200 px viewport gives ViewportWidth
            // 200 and ScrollableWidth 100.
            ViewportWidth = _scrollViewerControl.ViewportWidth;
            ScrollableWidth = _scrollViewerControl.ScrollableWidth;
            ComputedHorizontalScrollBarVisibility = _scrollViewerControl.ComputedHorizontalScrollBarVisibility;
        }

        #region Ctor
        public ContrastGridColumnHeadersPresenter()
        {

        }

        #endregion
    }
}
