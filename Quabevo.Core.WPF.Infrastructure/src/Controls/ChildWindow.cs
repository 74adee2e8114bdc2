using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    /// <summary>
    /// State of a ChildWindow. The screens name the same two states in many words: every name
    /// below shares the value of either Closed (the child window is hidden) or Loaded (it is
    /// shown over its screen).
    /// </summary>
    public enum ChildViewState
    {
        Closed = 0,
        None = Closed,
        Close = Closed,
        Hide = Closed,
        Hidden = Closed,
        Collapse = Closed,
        Collapsed = Closed,
        Invisible = Closed,

        Loaded = 1,
        Show = Loaded,
        Showed = Loaded,
        Open = Loaded,
        Opened = Loaded,
        Visible = Loaded,
        Normal = Loaded,
        Default = Loaded,
        Restored = Loaded,
        Middle = Loaded,
        Small = Loaded,
        Right = Loaded,
        Modal = Loaded,
        Flush = Loaded,
        Expand = Loaded,
        Expanded = Loaded,
        SelectionList = Loaded,
        OpenPopup = Loaded,
        SemiPopUp = Loaded,
        NormalScreenShow = Loaded,
        StaticMain = Loaded,
        DisplayOnShell = Loaded,
        NcWindow = Loaded,
        OnlyTitleBar = Loaded,
        Min = Loaded,
        Minimized = Loaded,
        Max = Loaded,
        Maxed = Loaded,
        Maximize = Loaded,
        Maximized = Loaded,
        Big = Loaded,
        Large = Loaded,
        Full = Loaded,
        FullScreen = Loaded,
        FullShow = Loaded,
        ShowFull = Loaded
    }

    /// <summary>
    /// A window inside a screen: a cover over the screen with ChildWindowContent (or, when that
    /// is not set, Content) in a framed box in its middle. WindowState shows or hides it; Close()
    /// first asks PreviewClose and Closing, then hides it and raises Closed.
    /// </summary>
    public class ChildWindow : ContentControl
    {
        public static readonly DependencyProperty WindowStateProperty =
            DependencyProperty.Register("WindowState", typeof(ChildViewState), typeof(ChildWindow),
                new UIPropertyMetadata(ChildViewState.Closed, OnWindowStateChanged));

        public static readonly DependencyProperty ChildWindowContentProperty =
            DependencyProperty.Register("ChildWindowContent", typeof(object), typeof(ChildWindow),
                new UIPropertyMetadata(null, OnDisplayedContentSourceChanged));

        private static readonly DependencyProperty DisplayedContentProperty =
            DependencyProperty.Register("DisplayedContent", typeof(object), typeof(ChildWindow), new UIPropertyMetadata(null));

        static ChildWindow()
        {
            var cover = new FrameworkElementFactory(typeof(Rectangle));
            cover.SetValue(Shape.FillProperty, new SolidColorBrush(Color.FromArgb(0x66, 0, 0, 0)));
            var presenter = new FrameworkElementFactory(typeof(ContentPresenter));
            presenter.SetBinding(ContentPresenter.ContentProperty, new Binding("DisplayedContent") { RelativeSource = RelativeSource.TemplatedParent });
            var frame = new FrameworkElementFactory(typeof(Border));
            frame.SetValue(Border.BackgroundProperty, Brushes.White);
            frame.SetValue(Border.BorderBrushProperty, Brushes.Gray);
            frame.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            frame.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            frame.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            frame.AppendChild(presenter);
            var root = new FrameworkElementFactory(typeof(Grid));
            root.AppendChild(cover);
            root.AppendChild(frame);
            TemplateProperty.OverrideMetadata(typeof(ChildWindow), new FrameworkPropertyMetadata(new ControlTemplate(typeof(ChildWindow)) { VisualTree = root }));
            ContentProperty.OverrideMetadata(typeof(ChildWindow), new FrameworkPropertyMetadata(null, OnDisplayedContentSourceChanged));
        }

        public ChildWindow()
        {
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Asked before closing; any handler returning false keeps the window open.
        /// </summary>
        public event Func<bool> PreviewClose;

        public event CancelEventHandler Closing;

        public event EventHandler Closed;

        public ChildViewState WindowState
        {
            get { return (ChildViewState)GetValue(WindowStateProperty); }
            set { SetValue(WindowStateProperty, value); }
        }

        public object ChildWindowContent
        {
            get { return GetValue(ChildWindowContentProperty); }
            set { SetValue(ChildWindowContentProperty, value); }
        }

        public void Show()
        {
            WindowState = ChildViewState.Show;
        }

        /// <summary>
        /// Hides the window unless a PreviewClose handler returns false or a Closing handler
        /// cancels; Closed follows a close that took place.
        /// </summary>
        public void Close()
        {
            if (PreviewClose != null)
            {
                foreach (Func<bool> canClose in PreviewClose.GetInvocationList())
                {
                    if (!canClose()) return;
                }
            }
            var closing = new CancelEventArgs();
            if (Closing != null) Closing(this, closing);
            if (closing.Cancel) return;
            WindowState = ChildViewState.Closed;
            if (Closed != null) Closed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Content is not made a logical child here: a ChildWindowContent element shows the same
        /// content (bound to it by ElementName) and becomes its parent instead.
        /// </summary>
        protected override void OnContentChanged(object oldContent, object newContent)
        {
        }

        private static void OnWindowStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ChildWindow)d).Visibility = (ChildViewState)e.NewValue == ChildViewState.Closed ? Visibility.Collapsed : Visibility.Visible;
        }

        private static void OnDisplayedContentSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = (ChildWindow)d;
            window.SetValue(DisplayedContentProperty, window.ChildWindowContent ?? window.Content);
        }
    }
}
