/*
 * Shows a small borderless, topmost toast window in the bottom-right corner of the work area. It
 * fades in, stays for a minute, then fades out and closes itself. Loading starts the 1.5-second
 * fade-in, and its completion starts a one-minute timer. Either the timer's tick or a click on the
 * template's close button runs the fade-out, whose completion closes the window. Subclasses can
 * override the fade-in completion step and raise property change notifications.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    public abstract class DesktopAlertBase : Window, INotifyPropertyChanged
    {

        DoubleAnimation _fadeInAnimation;

        DoubleAnimation _fadeOutAnimation;

        /// <summary>
        /// Null until the fade-in finishes, so code that stops it must check for null first. It is
        /// protected so subclasses can stop or replace it.
        /// </summary>
        protected DispatcherTimer _activeTimer;

        #region Constructors
        static DesktopAlertBase()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DesktopAlertBase), new FrameworkPropertyMetadata(typeof(DesktopAlertBase)));

        }
        public DesktopAlertBase()
        {

            Visibility = Visibility.Visible;
            Width = 350;
            Height = 75;
            ShowInTaskbar = false;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            Topmost = true;
            AllowsTransparency = true;
            Opacity = 1;

            BorderThickness = new Thickness(1);
            BorderBrush = System.Windows.Media.Brushes.Black;
            Background = System.Windows.Media.Brushes.White;

            _fadeInAnimation = new DoubleAnimation();
            _fadeInAnimation.From = 0;
            _fadeInAnimation.To = 1;
            _fadeInAnimation.Duration = new Duration(TimeSpan.Parse("0:0:1.5"));

            // There is no From value, so the fade-out starts from the window's current opacity and
            // can interrupt a fade-in partway.
            _fadeOutAnimation = new DoubleAnimation();

            _fadeOutAnimation.To = 0;
            _fadeOutAnimation.Duration = new Duration(TimeSpan.Parse("0:0:1.5"));


            this.Loaded += DesktopAlertBase_Loaded;


        }
        #endregion
        #region Methods
        public override void OnApplyTemplate()
        {
            ButtonBase closeButton = Template.FindName("PART_CloseButton", this) as ButtonBase;
            if (closeButton != null)
            {
                closeButton.Click += closeButton_Click;
            }

        }

        void DesktopAlertBase_Loaded(object sender, RoutedEventArgs e)
        {
            Rect workingArea = SystemParameters.WorkArea;
            // Right-aligns the window inside the work area. For example, a work area ending at x
            // 1920 with Width 350 and a right border of 1 gives Left 1569. Top is set from the
            // bottom edge the same way.
            Left = workingArea.Right - Width - BorderThickness.Right;
            Top = workingArea.Bottom - Height - BorderThickness.Bottom;
            _fadeInAnimation.Completed += _fadeInAnimation_Completed;
            BeginAnimation(DesktopAlertBase.OpacityProperty, _fadeInAnimation);

        }

        protected virtual void _fadeInAnimation_Completed(object sender, EventArgs e)
        {
            _activeTimer = new DispatcherTimer();
            _activeTimer.Interval = TimeSpan.Parse("00:01:00");
            _activeTimer.Tick += delegate(object obj, EventArgs ea)
            {
                ((DispatcherTimer)obj).Stop();
                FadeOut();
            };

            _activeTimer.Start();

        }

        protected void FadeOut()
        {

            _fadeOutAnimation.Completed += delegate(object sender, EventArgs e) { Close(); };

            // SnapshotAndReplace takes over from any running opacity animation, such as an
            // unfinished fade-in, at its current value.
            this.BeginAnimation(DesktopAlertBase.OpacityProperty, _fadeOutAnimation, HandoffBehavior.SnapshotAndReplace);

        }

        void closeButton_Click(object sender, RoutedEventArgs e)
        {
            if (_activeTimer != null)
            {
                _activeTimer.Stop();
            }
            FadeOut();

        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion


    }
}
