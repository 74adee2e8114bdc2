/*
 * Shows pictures in a rotating list. IniPic builds the list and binds it to listBoxPic,
 * Window_Loaded starts a timer whose ticks step the selection round the list, and Window_Unloaded
 * stops that timer. The first item stays for 8 seconds and each later item for 5, because the tick
 * handler resets the interval from where the selection lands. Clicking an image passes its Tag
 * text to HttpHelper.OpenUrl.
 */
namespace Quabevo.Shell.Views.GenericViews
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;

    using Quabevo.Core.Common.SOACaller;

    /// <summary>
    /// FuncShownerView.xaml 的交互逻辑
    /// </summary>
    public partial class FuncShownerView : Window
    {
        /// <summary>
        /// Stays null until Window_Loaded creates it.
        /// </summary>
        private DispatcherTimer timer;

        public FuncShownerView()
        {
            this.InitializeComponent();

            this.IniPic();
        }

        private void IniPic()
        {
            var listPic = new List<PicClass>()
            {
                new PicClass()
                {
                    Image =
                        new BitmapImage(new Uri(string.Format("pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/UpdateShow/first.png"))),
                    Site = "1" 
                }
            };

            this.listBoxPic.ItemsSource = listPic;

            // A single picture leaves the list hidden, though the timer still starts on load.
            if (listPic.Count == 1)
            {
                this.listBoxPic.Visibility = Visibility.Hidden;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.timer = new DispatcherTimer();
            this.timer.Interval = TimeSpan.FromMilliseconds(8000);
            this.timer.Tick += this.timer_Tick;
            this.listBoxPic.SelectedIndex = 0;
            this.timer.Start();
            // Setting Topmost to true and then false raises the window above the others once,
            // without keeping it pinned on top.
            this.Topmost = true;
            this.Topmost = false;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            this.timer.Interval = TimeSpan.FromMilliseconds(5000);
            // Wraps round with modulo, so with three items index 2 becomes (2+1)%3 = 0. With one
            // item the index stays 0 on every tick.
            this.listBoxPic.SelectedIndex = (this.listBoxPic.SelectedIndex + 1) % this.listBoxPic.Items.Count;
            // Back at the first item the next wait is 8000 ms; otherwise the 5000 ms set above
            // stands.
            if (this.listBoxPic.SelectedIndex == 0)
            {
                this.timer.Interval = TimeSpan.FromMilliseconds(8000);
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            this.timer.Stop();
        }

        private void OnPreviewMouseLeftButtonDown_Image(object sender, MouseButtonEventArgs e)
        {
            var img = sender as Image;
            if (img.Tag != null)
            {
                if (!string.IsNullOrEmpty(img.Tag.ToString()))
                {
                    HttpHelper.OpenUrl(img.Tag.ToString());
                }
            }
        }
    }
}
