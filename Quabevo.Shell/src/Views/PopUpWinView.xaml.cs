/*
 * Shows a borderless popup that rotates through up to three advertisement images. TryToShow asks a
 * PopUpWinHelper on a background task to load the ads. If the helper reports at least one ad, it
 * builds the window on the UI thread, owned by the shell window. It then writes the history and
 * calls IniPic, which fills the list box and starts a six-second rotation timer. Clicking an image
 * opens its URL, sets that ad's history DisplayTimes to 3 and writes the history again. The static
 * helper is the state shared between the static entry point and the instance handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Shell.Specific;
using Quabevo.Core.Container;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.Shell.Views
{
    /// <summary>
    /// Interaction logic for PopUpWinView.xaml
    /// </summary>
    public partial class PopUpWinView
    {
        /// <summary>
        /// Static and replaced on every TryToShow call, so the click handler works with whichever
        /// helper was created last.
        /// </summary>
        public static PopUpWinHelper helper;
        /// <summary>
        /// Created only in IniPic when there are ads to show. Otherwise it stays null, which is why
        /// Window_Unloaded checks it.
        /// </summary>
        private DispatcherTimer timer;
        public PopUpWinView()
        {
            InitializeComponent();
        }

        public static void TryToShow()
        {
            WpfTask.FactoryStartNew(() =>
            {
                try
                {
                    // InitialAllAds must run before iDisplayAdsNum and Ad1 to Ad3 are read.
                    helper = new PopUpWinHelper();
                    helper.InitialAllAds();

                    if (helper.iDisplayAdsNum > 0)
                    {
                        // Window creation and Show are marshalled to the UI thread, because WPF
                        // windows belong to the thread that creates them.
                        UIThread.Invoke(() =>
                        {
                            var win = new PopUpWinView();
                            var shellView = ClassFactory.GetInstance<IShellViewModel>().SelfView;
                            win.Owner = shellView;
                            // The popup appears without taking focus away from the shell.
                            win.ShowActivated = false;
                            win.Closing += (closingSender,closingEventArgs)=>
                            {
                                // Gives focus back to the shell window when the popup closes.
                                shellView.Activate();
                            };
                            win.Show();
                            helper.WriteHisLog();
                            // Runs after Show and after the history write, so the window already
                            // exists when images load or when it closes on failure.
                            win.IniPic();
                        });
                    }
                }
                catch (InvalidOperationException)
                {
                    throw;
                }
            });
        }

        /// <summary>
        /// Builds one PicClass per ad from Ad1, Ad2 and Ad3 in that order, so list index 0, 1 and 2
        /// matches Ad1, Ad2 and Ad3. The click handler relies on this.
        /// </summary>
        private void IniPic()
        {
            var list = new List<PicClass>();

            try
            {
                // Example: a count of 2 builds entries from Ad1 and Ad2. A count outside 1 to 3
                // matches no case, leaves the list empty and hides the window.
                switch (helper.iDisplayAdsNum)
                {
                    case 1:
                        // new Uri throws on a null or malformed AdImgUrl, and that ends up in the
                        // catch below.
                        list = new List<PicClass>
                        {
                            new PicClass { Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(helper.Ad1.AdImgUrl)), Site=helper.Ad1.AdTitle, StartUrl = helper.Ad1.AdUrl }
                        };
                        break;
                    case 2:
                        list = new List<PicClass>
                        {
                            new PicClass { Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(helper.Ad1.AdImgUrl)),  Site=helper.Ad1.AdTitle, StartUrl = helper.Ad1.AdUrl },
                            new PicClass { Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(helper.Ad2.AdImgUrl)),  Site=helper.Ad2.AdTitle, StartUrl = helper.Ad2.AdUrl }
                        };
                        break;
                    case 3:
                        list = new List<PicClass>
                        {
                            new PicClass { Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(helper.Ad1.AdImgUrl)),  Site=helper.Ad1.AdTitle, StartUrl = helper.Ad1.AdUrl },
                            new PicClass { Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(helper.Ad2.AdImgUrl)),  Site=helper.Ad2.AdTitle, StartUrl = helper.Ad2.AdUrl },
                            new PicClass { Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(helper.Ad3.AdImgUrl)),  Site=helper.Ad3.AdTitle, StartUrl = helper.Ad3.AdUrl }
                        };
                        break;
                }
            }
            catch (Exception)
            {
                // If any entry fails, the whole window closes rather than showing a partial set.
                this.Close();
                return;
            }

            if (list.Count > 0)
            {
                listBoxPic.ItemsSource = list;
                Visibility = Visibility.Visible;
                timer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromMilliseconds(6000)
                };
                timer.Tick += timer_Tick;
                // Selecting index 0 shows the first ad at once instead of waiting for the first
                // tick.
                listBoxPic.SelectedIndex = 0;
                timer.Start();
            }
            else
                Visibility = Visibility.Hidden;
        }

        void timer_Tick(object sender, EventArgs e)
        {
            timer.Interval = TimeSpan.FromMilliseconds(6000);

            // The modulo wraps the selection. With 3 items it runs 0, 1, 2, 0 at six-second steps.
            // With 1 item it stays at 0.
            listBoxPic.SelectedIndex = (listBoxPic.SelectedIndex + 1) % listBoxPic.Items.Count;
            if (listBoxPic.SelectedIndex == 0)
            {
                 timer.Interval = TimeSpan.FromMilliseconds(6000);
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stopping the timer keeps ticks from changing the list box after the window is
            // unloaded.
            if (timer != null) timer.Stop();
        }

        private void OnPreviewMouseLeftButtonUp_Image(object sender, MouseButtonEventArgs e)//图片点击事件
        {
            // The selected index is read here to pick Ad1, Ad2 or Ad3, using the order that IniPic
            // built.
            var selectIndex = listBoxPic.SelectedIndex;
            var userControl = sender as UserControl;
            if (userControl != null)
            {
                var pic = userControl.Content as PicClass;
                if (pic!=null &&pic.StartUrl != null && !string.IsNullOrEmpty(pic.StartUrl))
                {
                    HttpHelper.OpenUrl(pic.StartUrl);
                    switch (selectIndex)
                    {
                        case 0:
                            // The history entry is found by image URL.
                            helper._adsHis.AdvertisementList.FirstOrDefault(x => x.AdImgUrl == helper.Ad1.AdImgUrl).DisplayTimes = 3;
                            break;
                        case 1:
                            helper._adsHis.AdvertisementList.FirstOrDefault(x => x.AdImgUrl == helper.Ad2.AdImgUrl).DisplayTimes = 3;
                            break;
                        case 2:
                            helper._adsHis.AdvertisementList.FirstOrDefault(x => x.AdImgUrl == helper.Ad3.AdImgUrl).DisplayTimes = 3;
                            break;
                    }
                    // Saves the updated DisplayTimes.
                    helper.WriteHisLog();
                }
            }
        }

        private void MainContent_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)//按下鼠标左键移动窗体
        {
            // WPF's DragMove only works while the left button is down, which is why it sits in the
            // button-down handler.
            DragMove();
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void MinimizeButton_OnClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }
    }
}
