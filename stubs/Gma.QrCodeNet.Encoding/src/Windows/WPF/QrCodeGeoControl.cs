// Stand-in for QrCode.Net's WPF QrCodeGeoControl (Gma.QrCodeNet.Encoding.Windows.WPF): the properties the views set; draws no code.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Gma.QrCodeNet.Encoding.Windows.WPF
{
    /// <summary>
    /// The stub draws nothing, so none of these properties changes what is on screen, whereas
    /// QrCode.Net's control renders the encoded QR code as geometry.
    /// </summary>
    public class QrCodeGeoControl : Control
    {
        public static readonly DependencyProperty CorrectionLevelProperty = DependencyProperty.Register(
            "CorrectionLevel", typeof(ErrorCorrectionLevel), typeof(QrCodeGeoControl), new PropertyMetadata(ErrorCorrectionLevel.M));

        public static readonly DependencyProperty InfoTextProperty = DependencyProperty.Register(
            "InfoText", typeof(string), typeof(QrCodeGeoControl), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ShowInfoBorderOnMouseOverProperty = DependencyProperty.Register(
            "ShowInfoBorderOnMouseOver", typeof(bool), typeof(QrCodeGeoControl), new PropertyMetadata(true));

        public static readonly DependencyProperty InfoBorderBrushProperty = DependencyProperty.Register(
            "InfoBorderBrush", typeof(Brush), typeof(QrCodeGeoControl), new PropertyMetadata(null));

        public static readonly DependencyProperty InfoBorderBackgroundProperty = DependencyProperty.Register(
            "InfoBorderBackground", typeof(Brush), typeof(QrCodeGeoControl), new PropertyMetadata(null));

        public static readonly DependencyProperty InfoBorderStyleProperty = DependencyProperty.Register(
            "InfoBorderStyle", typeof(Style), typeof(QrCodeGeoControl), new PropertyMetadata(null));

        public static readonly DependencyProperty PointStyleProperty = DependencyProperty.Register(
            "PointStyle", typeof(Style), typeof(QrCodeGeoControl), new PropertyMetadata(null));

        public static readonly DependencyProperty MarkBrushProperty = DependencyProperty.Register(
            "MarkBrush", typeof(Brush), typeof(QrCodeGeoControl), new PropertyMetadata(null));

        public static readonly DependencyProperty PointBrushProperty = DependencyProperty.Register(
            "PointBrush", typeof(Brush), typeof(QrCodeGeoControl), new PropertyMetadata(null));

        public ErrorCorrectionLevel CorrectionLevel
        {
            get { return (ErrorCorrectionLevel)GetValue(CorrectionLevelProperty); }
            set { SetValue(CorrectionLevelProperty, value); }
        }

        public string InfoText
        {
            get { return (string)GetValue(InfoTextProperty); }
            set { SetValue(InfoTextProperty, value); }
        }

        public bool ShowInfoBorderOnMouseOver
        {
            get { return (bool)GetValue(ShowInfoBorderOnMouseOverProperty); }
            set { SetValue(ShowInfoBorderOnMouseOverProperty, value); }
        }

        public Brush InfoBorderBrush
        {
            get { return (Brush)GetValue(InfoBorderBrushProperty); }
            set { SetValue(InfoBorderBrushProperty, value); }
        }

        public Brush InfoBorderBackground
        {
            get { return (Brush)GetValue(InfoBorderBackgroundProperty); }
            set { SetValue(InfoBorderBackgroundProperty, value); }
        }

        public Style InfoBorderStyle
        {
            get { return (Style)GetValue(InfoBorderStyleProperty); }
            set { SetValue(InfoBorderStyleProperty, value); }
        }

        public Style PointStyle
        {
            get { return (Style)GetValue(PointStyleProperty); }
            set { SetValue(PointStyleProperty, value); }
        }

        public Brush MarkBrush
        {
            get { return (Brush)GetValue(MarkBrushProperty); }
            set { SetValue(MarkBrushProperty, value); }
        }

        public Brush PointBrush
        {
            get { return (Brush)GetValue(PointBrushProperty); }
            set { SetValue(PointBrushProperty, value); }
        }
    }
}
