/*
 * Shows a bitmap in a window, centres that window on the primary screen once the image has loaded,
 * and lets the user drag the window with the left mouse button. The constructor that takes an
 * image sets it first and then registers the centring handler. The parameterless constructor does
 * neither of these steps.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Quabevo.View.Infrastructure.Views.SpecFunc
{
    /// <summary>
    /// NoBorderImgWindowView.xaml 的交互逻辑
    /// </summary>
    public partial class NoBorderImgWindowView : Window
    {
        public NoBorderImgWindowView()
        {
            InitializeComponent();
        }

        public NoBorderImgWindowView(BitmapImage image)
        {
            InitializeComponent();

            SetImage(image);

            SetWindowPosition();
        }

        public BitmapImage SourceImage { get; set; }

        public void SetImage(BitmapImage image)
        {
            MainImage.Source = image;
        }

        private void SetWindowPosition()
        {

            // Centring runs on the image's Loaded event rather than at once. For example, a
            // 1920x1080 screen and an 800x600 window give Left 560 and Top 240.
            this.MainImage.Loaded += (s, e) =>
            {
                var maxWidth = SystemParameters.PrimaryScreenWidth;

                var maxHeight = SystemParameters.PrimaryScreenHeight;

                var left = (maxWidth - this.Width) / 2;

                var top = (maxHeight - this.Height) / 2;

                this.Left = left;

                this.Top = top;
            };
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // DragMove moves the window for as long as the left button stays pressed, in place of
            // a title bar.
            this.DragMove();
        }

        public void CloseMe()
        {
            this.Close();
        }

    }
}
