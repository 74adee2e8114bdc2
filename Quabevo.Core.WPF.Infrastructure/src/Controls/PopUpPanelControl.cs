/*
 * A message panel that starts hidden and is shown by Show, which puts the looked-up text in Tag,
 * makes the panel visible and sets IsPopUp. Setting IsPopUp to true starts a two-second
 * DispatcherTimer. Its tick, like a click or a wheel turn on the panel, sets IsPopUp back to
 * false; none of these paths changes Visibility again.
 */
namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Quabevo.Core.WPF.Common.LanguageEx;
    using System.Windows.Threading;

    public class PopUpPanelControl : Control
    {
        public static readonly DependencyProperty ImageResourceProperty = DependencyProperty.Register("ImageResource", typeof(String), typeof(PopUpPanelControl), new UIPropertyMetadata(null));

        public static readonly DependencyProperty IsPopUpProperty = DependencyProperty.Register("IsPopUp", typeof(bool), typeof(PopUpPanelControl), new UIPropertyMetadata(false, IsPopUpPropertyChange));

        /// <summary>
        /// Shared between the change callback, which starts it, and its own Tick handler, which
        /// stops it.
        /// </summary>
        private DispatcherTimer ShowTimer;

        public string ImageResource
        {
            get
            {
                return (string)GetValue(ImageResourceProperty);
            }

            set
            {
                this.SetValue(ImageResourceProperty, value);
            }
        }

        public bool IsPopUp
        {
            get
            {
                return (bool)GetValue(IsPopUpProperty);
            }

            set
            {
                this.SetValue(IsPopUpProperty, value);
            }
        }

        /// <summary>
        /// Further views that the panel's template shows beside the message.
        /// </summary>
        public System.Collections.ObjectModel.Collection<UIElement> AdditionalViews { get; } = new System.Collections.ObjectModel.Collection<UIElement>();

        private static void IsPopUpPropertyChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            bool tmpPopUp;
            // Only a change to true starts the timer; a change to false leaves it running until
            // its tick.
            if (e.NewValue != null && Boolean.TryParse(e.NewValue.ToString(), out tmpPopUp))
            {
                if (tmpPopUp)
                {
                    (d as PopUpPanelControl).ShowTimer.Start();
                }
            }
        }

        public PopUpPanelControl()
        {
            this.Visibility = System.Windows.Visibility.Hidden;

            ShowTimer = new DispatcherTimer();
            ShowTimer.Interval = TimeSpan.FromMilliseconds(2000);
            ShowTimer.Tick += (_, __) =>
                {
                    // Stopping first means the timer fires once per start.
                    ShowTimer.Stop();
                    HiddeControl();
                };
            this.MouseLeftButtonDown += (_, __) =>
            {
                HiddeControl();
            };
            this.MouseRightButtonDown += (_, __) =>
            {
                HiddeControl();
            };
            this.MouseWheel += (_, __) =>
                {
                    HiddeControl();
                };
        }

        private void HiddeControl()
        {
            IsPopUp = false;
        }

        public void Show(string message = "Validation_InfoIsWrong")
        {
            // The argument is a key handed to LanguageReader, not the text itself; the default key
            // is used when none is given.
            this.Tag = LanguageReader.GetValue(message);
            this.Visibility = System.Windows.Visibility.Visible;
            IsPopUp = true;
        }

        public void Show(PopupPanelModel popupPanelModel, string message)
        {
            // Only Tag changes here: the message is stored as given, and Visibility and IsPopUp
            // are left alone.
            this.Tag = message;
        }
    }
}
