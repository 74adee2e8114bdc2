using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    /// <summary>
    /// The program's notification-area presence: shows a custom balloon (any element) in a popup
    /// at the bottom right of the work area, optionally closing it after a timeout. Before a
    /// balloon closes it receives BalloonClosing; a handler that marks it handled keeps it open.
    /// </summary>
    public class TaskbarIcon : FrameworkElement
    {
        public static readonly RoutedEvent BalloonClosingEvent =
            EventManager.RegisterRoutedEvent("BalloonClosing", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TaskbarIcon));

        /// <summary>
        /// Set on a balloon while it is shown: the icon that shows it.
        /// </summary>
        public static readonly DependencyProperty ParentTaskbarIconProperty =
            DependencyProperty.RegisterAttached("ParentTaskbarIcon", typeof(TaskbarIcon), typeof(TaskbarIcon),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        private readonly DispatcherTimer _balloonCloseTimer;
        private Popup _balloonPopup;

        public TaskbarIcon()
        {
            Visibility = Visibility.Collapsed;
            _balloonCloseTimer = new DispatcherTimer();
            _balloonCloseTimer.Tick += (s, e) => CloseBalloon();
        }

        public static void AddBalloonClosingHandler(DependencyObject element, RoutedEventHandler handler)
        {
            var target = element as UIElement;
            if (target != null) target.AddHandler(BalloonClosingEvent, handler);
        }

        public static TaskbarIcon GetParentTaskbarIcon(DependencyObject d)
        {
            return (TaskbarIcon)d.GetValue(ParentTaskbarIconProperty);
        }

        public static void SetParentTaskbarIcon(DependencyObject d, TaskbarIcon value)
        {
            d.SetValue(ParentTaskbarIconProperty, value);
        }

        /// <summary>
        /// The balloon shown now, or null.
        /// </summary>
        public UIElement CustomBalloon
        {
            get { return _balloonPopup == null ? null : _balloonPopup.Child; }
        }

        /// <summary>
        /// Shows the balloon in place of any balloon already shown; with a timeout (milliseconds)
        /// it closes after that time.
        /// </summary>
        public void ShowCustomBalloon(UIElement balloon, PopupAnimation animation, int? timeout)
        {
            if (balloon == null) throw new ArgumentNullException("balloon");
            CloseBalloonPopup();
            SetParentTaskbarIcon(balloon, this);
            var workArea = SystemParameters.WorkArea;
            _balloonPopup = new Popup
            {
                Child = balloon,
                AllowsTransparency = true,
                PopupAnimation = animation,
                Placement = PlacementMode.AbsolutePoint,
                HorizontalOffset = workArea.Right - 1,
                VerticalOffset = workArea.Bottom - 1,
                StaysOpen = true
            };
            balloon.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _balloonPopup.HorizontalOffset -= balloon.DesiredSize.Width;
            _balloonPopup.VerticalOffset -= balloon.DesiredSize.Height;
            _balloonPopup.IsOpen = true;
            _balloonCloseTimer.Stop();
            if (timeout.HasValue)
            {
                _balloonCloseTimer.Interval = TimeSpan.FromMilliseconds(timeout.Value);
                _balloonCloseTimer.Start();
            }
        }

        /// <summary>
        /// Starts the close timeout over again (e.g. while the mouse is over the balloon).
        /// </summary>
        public void ResetBalloonCloseTimer()
        {
            if (_balloonCloseTimer.IsEnabled)
            {
                _balloonCloseTimer.Stop();
                _balloonCloseTimer.Start();
            }
        }

        /// <summary>
        /// Closes the balloon unless its BalloonClosing handler marks the event handled.
        /// </summary>
        public void CloseBalloon()
        {
            _balloonCloseTimer.Stop();
            var balloon = CustomBalloon;
            if (balloon == null) return;
            var args = new RoutedEventArgs(BalloonClosingEvent, this);
            balloon.RaiseEvent(args);
            if (args.Handled) return;
            CloseBalloonPopup();
        }

        private void CloseBalloonPopup()
        {
            if (_balloonPopup == null) return;
            var balloon = _balloonPopup.Child;
            _balloonPopup.IsOpen = false;
            _balloonPopup.Child = null;
            _balloonPopup = null;
            if (balloon != null) balloon.ClearValue(ParentTaskbarIconProperty);
        }
    }
}
