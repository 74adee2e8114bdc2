using System;
using System.Windows.Input;
using System.Windows.Threading;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.Container;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.Shell.Views.GenericViews.PopUpWindow
{
    /// <summary>
    /// Interaction logic for TextAlertView.xaml
    /// </summary>
    public partial class TextAlertView : DesktopAlertBase
    {
        /// <summary>
        /// The message
        /// </summary>
        private Advertisement _message;

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value><see cref="Advertisement" />. The message.</value>
        public Advertisement Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }

        public TextAlertView()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Handles the MouseEnter event of the Grid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
        private void Grid_OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering pauses the auto-close countdown, and leaving starts it again. The timer is
            // null until the fade-in completes.
            if (_activeTimer != null)
            {
                _activeTimer.Stop();
            }
        }

        /// <summary>
        /// Handles the MouseLeave event of the Grid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
        private void Grid_OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (_activeTimer != null)
            {
                _activeTimer.Start();
            }
        }


        public void OpenPage()
        {
            // With no link, nothing opens and the alert stays open.
            if (Message.AdUrl == null) { return; }

            // Links containing "quabevo.com" anywhere in the text open inside the shell. All
            // others open in the browser.
            if (Message.AdUrl.Contains("quabevo.com"))
            {
                ClassFactory.GetInstance<IShellViewModel>().baseMOpenPage(Message.AdUrl);
            }
            else
            {
                HttpHelper.OpenUrl(Message.AdUrl);
            }
            // Closes the alert once the link has been opened.
            base.Close();
        }

        /// <summary>
        /// Handles the Completed event of the _fadeInAnimation control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected override void _fadeInAnimation_Completed(object sender, EventArgs e)
        {
            // The timer is created only after fade-in, so the five minutes ("00:05:00") count from
            // full visibility.
            _activeTimer = new DispatcherTimer();
            _activeTimer.Interval = TimeSpan.Parse("00:05:00");
            _activeTimer.Tick += new EventHandler(
                    (obj, ea) =>
                    {
                        ((DispatcherTimer)obj).Stop();
                        FadeOut();
                    });

            _activeTimer.Start();
        }
    }
}
