/*
 * A Grid that shows a loading visual, downloads an image from ImageUri to a temporary file in the
 * background, then shows the downloaded image or hides itself on failure. Loaded prepares the
 * loading visual: either a static BitmapImage or, for a .gif source, a GifAnimation built from an
 * in-memory copy of the resource. Each ImageUri change cancels and replaces the current WebClient
 * and starts a new file download. The completion handler ignores results from replaced clients,
 * reads the file into memory and swaps in a new Image. Each of ShowLoading, ShowImage and
 * ShowError clears the Grid's children and adds one visual.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Infrastructure.Extensions;
using Size = System.Windows.Size;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    /// <summary>
    /// 异步加载图片控件
    /// 解决没有网络环境下，界面刷新慢的问题
    /// </summary>
    public class AsyncImage : Grid
    {
        /// <summary>
        /// 大图片路径依赖属性
        /// </summary>
        public static readonly DependencyProperty ToolTipImgSourceProperty =
           DependencyProperty.Register("ToolTipImgSource", typeof(string), typeof(AsyncImage),
           new UIPropertyMetadata(""));

        /// <summary>
        /// Every field below belongs to its own AsyncImage instance, so each instance has its own
        /// web client, temp path, image control and loading resources.
        /// </summary>
        private WebClient _webClient;

        /// <summary>
        /// 图片资源路径
        /// </summary>
        private string _imageTempPath;

        /// <summary>
        /// 图片控件
        /// </summary>
        private Image _imageControl;

        /// <summary>
        /// 图片资源
        /// </summary>
        private BitmapImage _image;

        /// <summary>
        /// 错误资源
        /// </summary>
        private BitmapImage _errorImage;

        /// <summary>
        /// Gif文件的控件
        /// </summary>
        private GifAnimation _loadingControl;

        /// <summary>
        /// 非Gif文件的静态资源
        /// </summary>
        private BitmapImage _loadingImage;

        /// <summary>
        /// Gif文件的资源初始化对象
        /// </summary>
        private MemoryStream _loadingImageStream;

        /// <summary>
        /// Each new instance creates its own error image, image and image control.
        /// </summary>
        public AsyncImage()
        {
            // 事件
            Loaded += AsyncImageLoaded;

            // 资源
            _errorImage = new BitmapImage(new Uri("pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/ReportView/NetWorkNotAvailable.png"));
            // _imageControl receives the loading image in ShowLoading's non-GIF branch, and both
            // it and _image are replaced after each successful download.
            _image = new BitmapImage();
            _imageControl = new Image(); 
        }

        private void AsyncImageLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Stretch is copied here into the current image control only; the GIF loading
                // control below always uses Uniform.
                _imageControl.Stretch = Stretch;
                // If LoadingImageSource is not a valid absolute URI, this constructor throws and
                // the catch shows the error state instead of the loading visual.
                _loadingImage = new BitmapImage(new Uri(LoadingImageSource));
                // Load Gif Image.
                if (LoadingImageSource.Trim().ToUpper().EndsWith(".GIF"))
                {
                    _loadingControl = new GifAnimation();
                    // The suffix test above trims and upper-cases first, so a source such as "
                    // spinner.gif " counts as GIF. The resource bytes are copied into
                    // _loadingImageStream, which is kept so ShowLoading can build a GifAnimation
                    // from it.
                    var sri = Application.GetResourceStream(new Uri(LoadingImageSource));

                    if (sri != null)
                    {
                        var stream = sri.Stream;
                        var buffer = new byte[stream.Length];

                        // Length is cast to int, and the resource is read with a single Read call
                        // into a buffer of that size.
                        stream.Read(buffer, 0, (int)stream.Length);

                        _loadingImageStream = new MemoryStream((int)stream.Length);
                        _loadingImageStream.Write(buffer, 0, (int)stream.Length);

                        _loadingControl.CreateGifAnimation(_loadingImageStream);
                        // Only the resource stream is disposed; the memory copy stays in the
                        // field.
                        stream.Dispose();
                    }

                    _loadingControl.Stretch = Stretch.Uniform;
                }

                // For a GIF source, ShowLoading replaces the GifAnimation created above with a new
                // one built from the same stream.
                ShowLoading();
            }
            catch
            {
                ShowError();
            }
        }

        private void ImageUriChanged(object sender, RoutedEventArgs e)
        {
            // An empty URI leaves the current visual in place; the property callback has already
            // cancelled any pending download.
            if (ImageUri.IsNullOrEmpty())
            {
                return;
            }

            // If ImageUri is set before Loaded, ShowLoading runs before _loadingImage and
            // _loadingImageStream have been created.
            ShowLoading();

            if (_webClient != null)
            {
                _webClient.Dispose();
            }

            try
            {
                // Storing the new client in _webClient means completions from any earlier client
                // fail the sender check in WebClientDownloadFileCompleted.
                _webClient = new WebClient();

                // 事件
                _webClient.DownloadFileCompleted += WebClientDownloadFileCompleted;

                // Each download targets a new file, made by joining UrlHelper's temp folder with a
                // UrlHelper.GetGuid value using a backslash. The field is overwritten, so the
                // completion handler reads the path the current client was given.
                _imageTempPath = string.Format("{0}\\{1}", UrlHelper.TempDocumentPath, UrlHelper.GetGuid());

                // 文档Path不需要Text编码.
                _webClient.DownloadFileAsync(new Uri(ImageUri), _imageTempPath);
            }
            catch
            {
                ShowError();
            } 
        }

        private void WebClientDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A completion from a client that has since been replaced is ignored.
            if (!ReferenceEquals(sender, _webClient))
            {
                return;
            }

            // 如果Error为空，则表明无错误。
            if (e.Error.IsNullOrEmpty())
            {
                try
                {
                    // File.Open throws if the file is missing, and any failure in this block ends
                    // in ShowError. The bytes are copied into memory, so the BitmapImage reads
                    // from a MemoryStream rather than the file that the using block closes.
                    using (var fs = File.Open(_imageTempPath, FileMode.Open))
                    {
                        var imageBuffer = new byte[fs.Length];

                        fs.Read(imageBuffer, 0, (int)fs.Length);

                        _imageControl = new Image();
                        _image = new BitmapImage();

                        // StreamSource is set between BeginInit and EndInit so the BitmapImage
                        // decodes it when initialization ends.
                        _image.BeginInit();
                        _image.StreamSource = new MemoryStream(imageBuffer);
                        _image.EndInit();

                        _imageControl.Source = _image;

                        ShowImage();
                    }
                }
                catch
                {
                    ShowError();
                }
            }
            else
            {
                ShowError();
            }
        }

        private void ShowImage()
        {
            // ToolTipImgSource carries ImageUri only while the downloaded image is shown;
            // ShowLoading clears it.
            ToolTipImgSource = ImageUri;

            Visibility = Visibility.Visible;

            Children.Clear();
            Children.Add(_imageControl);
        }

        private void ShowError()
        {
            // Hidden keeps the control's layout space while nothing is visible, and the current
            // _imageControl is still placed as the single child.
            Visibility = Visibility.Hidden;

            Children.Clear();
            Children.Add(_imageControl);
        }

        /// <summary>
        /// 显示Loading图表
        /// </summary>
        private void ShowLoading()
        {
            ToolTipImgSource = "";

            // This repeats the suffix test from Loaded, so the GIF choice follows the current
            // LoadingImageSource.
            if (LoadingImageSource.Trim().ToUpper().EndsWith(".GIF"))
            {
                Children.Clear();

                // A fresh GifAnimation is built on every call from the stored _loadingImageStream.
                _loadingControl = new GifAnimation();

                if (_loadingControl != null)
                {
                    // Create Gif animation.
                    _loadingControl.CreateGifAnimation(_loadingImageStream);
                                    
                    Children.Add(_loadingControl);
                }
            }
            else
            {
                // 装载
                _imageControl.Source = _loadingImage;

                // The non-GIF path reuses _imageControl, with its Source set to the static loading
                // image, as the only child.
                Children.Clear();
                Children.Add(_imageControl);
            }
        }

        /// <summary>
        /// 图片名称
        /// </summary>
        public string ToolTipImgSource
        {
            get
            {
                return (string)GetValue(ToolTipImgSourceProperty);
            }
            set
            {
                SetValue(ToolTipImgSourceProperty, value);
            }
        }

        /// <summary>
        /// 图片路径依赖属性
        /// </summary>
        public static readonly DependencyProperty ImageUriProperty =
            DependencyProperty.Register("ImageUri", typeof(string), typeof(AsyncImage),
            new UIPropertyMetadata(string.Empty, ImageUriPropertyChanged));

        /// <summary>
        /// 图片路径
        /// </summary>
        public string ImageUri
        {
            get
            {
                return (string)GetValue(ImageUriProperty);
            }
            set
            {
                SetValue(ImageUriProperty, value);
            }
        }

        /// <summary>
        /// 图片路径的事件
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void ImageUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only an AsyncImage target is handled; its own pending download is cancelled, and
            // ImageUriChanged ignores both of its arguments.
            d.SaftyInvoke<AsyncImage>(r =>
            {
                if (r._webClient != null)
                {
                    // The old client is cancelled here; ImageUriChanged then disposes it before
                    // creating the next one.
                    r._webClient.CancelAsync();
                }

                r.ImageUriChanged(null, null);
            });
        }

        /// <summary>
        /// Loading图片名称依赖属性
        /// </summary>
        public static readonly DependencyProperty LoadingImageSourceProperty =
            DependencyProperty.Register("LoadingImageSource", typeof(string), typeof(AsyncImage),
            new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Loading图片名称
        /// </summary>
        public string LoadingImageSource
        {
            get
            {
                return (string)GetValue(LoadingImageSourceProperty);
            }
            set
            {
                SetValue(LoadingImageSourceProperty, value);
            }
        }

        /// <summary>
        /// 图片适应属性
        /// </summary>
        public static readonly DependencyProperty StretchProperty =
            DependencyProperty.Register("Stretch", typeof(Stretch), typeof(AsyncImage),
            new FrameworkPropertyMetadata(Stretch.Fill, FrameworkPropertyMetadataOptions.AffectsMeasure));

        /// <summary>
        /// Gets or sets a value controlling how the image will be stretched.
        /// </summary>
        /// <value></value>
        /// <returns>A value of <see cref="T:System.Windows.Media.Stretch"/>.
        /// The default is <see cref="F:System.Windows.Media.Stretch.Fill"/>.</returns>
        public Stretch Stretch
        {
            get
            {
                return (Stretch)GetValue(StretchProperty);
            }
            set
            {
                SetValue(StretchProperty, value);
            }
        }
    }
}
