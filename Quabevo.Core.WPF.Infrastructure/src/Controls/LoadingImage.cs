/*
 * Shows a loading animation while checking in the background whether an image address returns any
 * data, then hides itself and reports the result through IsImageAvailble. The check runs when the
 * control loads and again from the ImageToBeLoad change callback. The download runs as a WpfTask,
 * and each result is posted back with UIThread.Invoke, because Visibility is a dependency property
 * and can only be set on the thread that owns the control.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Threads;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    public class LoadingImage : GifImage, INotifyPropertyChanged
    {
        private string ImgSrc;
        private bool _isImageAvailble;

        public LoadingImage()
            : base()
        {
            this.Loaded += this.LoadingImage_Loaded;
        }

        #region Event Handlers

        void LoadingImage_Loaded(object sender, RoutedEventArgs e)
        {
            this.CheckImgAvailable();
        }

        #endregion

        private void CheckImgAvailable()
        {
            ImgSrc = ImageToBeLoad;
            // An empty source hides the control at once and reports unavailable without starting a
            // download.
            if (ImgSrc.IsNullOrEmpty())
            {
                this.Visibility = Visibility.Collapsed;
                this.IsImageAvailble = false;
                return;
            }

            // Visible only while the download is pending; every outcome below collapses the
            // control again.
            this.Visibility = Visibility.Visible;
            WpfTask.FactoryStartNew(() =>
            {
                try
                {
                    QuabevoWebClient wc = new QuabevoWebClient(0);
                    var data = wc.DownloadData(ImgSrc);
                    // The downloaded bytes are not kept. Only whether any arrived decides
                    // availability, so a zero-length response counts as unavailable, the same as a
                    // failure.
                    if (data.Length != 0)
                    {
                        UIThread.Invoke(() =>
                        {
                            this.Visibility = Visibility.Collapsed;
                            this.IsImageAvailble = true;
                        });
                    }
                    else
                    {
                        UIThread.Invoke(() =>
                        {
                            this.Visibility = Visibility.Collapsed;
                            this.IsImageAvailble = false;
                        });
                    }
                }
                catch (Exception)
                {
                    UIThread.Invoke(() =>
                    {
                        this.Visibility = Visibility.Collapsed;
                        this.IsImageAvailble = false;
                    });
                }
            }, null);
        }

        #region Implement INotifyPropertyChanged

        #region implement IsImageAvailble

        public bool IsImageAvailble
        {
            get
            {
                return _isImageAvailble;
            }
            set
            {
                _isImageAvailble = value;
                OnPropertyChanged("IsImageAvailble");
            }
        }

        #endregion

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



        /// <summary>
        /// With the empty-string default, a control loaded without an address hides itself
        /// immediately.
        /// </summary>
        public static readonly DependencyProperty ImageToBeLoadProperty =
            DependencyProperty.Register(
                "ImageToBeLoad",
                typeof(string),
                typeof(LoadingImage),
                new UIPropertyMetadata(string.Empty, ImageToBeLoadPropertyChanged));
        public string ImageToBeLoad
        {
            get { return (string)this.GetValue(ImageToBeLoadProperty); }
            set { this.SetValue(ImageToBeLoadProperty, value); }
        }

        static void ImageToBeLoadPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.SaftyInvoke<LoadingImage>(r => r.CheckImgAvailable());
        }
    }

}
