/*
 * Implements an attachment panel that binds its XAML to itself and caps how many attachments can
 * be added. It exposes a localized upload tooltip with change notification and pushes its maximum
 * count into the AttachmentButtonConverter resource. That converter returns true while the bound
 * count is still below the maximum.
 */
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using Quabevo.Core.WPF.Common.LanguageEx;
using System.Windows;
using System.ComponentModel;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    /// <summary>
    /// AttachmentPanel.xaml 的交互逻辑
    /// </summary>
    public partial class AttachmentPanel : UserControl , INotifyPropertyChanged
    {
        private string _uploadProductToolTip;
        public string UploadProductToolTip
        {
            get
            {
                return _uploadProductToolTip;
            }
            set
            {
                // Resource text may hold the line break as literal backslash escapes; replacing
                // that four-character sequence with a real carriage return and line feed makes the
                // tooltip wrap.
                _uploadProductToolTip = value.Replace("\\r\\n", "\r\n");
                this.NotifyPropertyChanged("UploadProductToolTip");
            }
        }

        public int MaxAttachmentCount
        {
            get
            {
                return _maxAttachmentCount;
            }
            set
            {
                _maxAttachmentCount = value;
                // The limit is kept both here and in the converter declared in the XAML resources.
                // Only the converter's copy changes what Convert returns, and the panel raises no
                // PropertyChanged for this property.
                object obj = this.Resources["AttachmentButtonConverter"];
                if (obj != null)
                {
                    (obj as AttachmentButtonConverter).MaxAttachmentCount = value;
                }
            }
        }
        private int _maxAttachmentCount = 3;

        public AttachmentPanel()
        {
            // InitializeComponent runs first so the XAML resources, including the converter, exist
            // before anything reads them.
            this.InitializeComponent();
            this.InitialToolTip();
            // Making the panel its own DataContext lets its XAML bind straight to
            // UploadProductToolTip and the other properties of this class.
            this.DataContext = this;
        }

        private void InitialToolTip()
        {
            UploadProductToolTip = LanguageReader.GetValue("UploadAttachmentMaxOf10M");
        }
        #region INotifyPropertyChanged

        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }

    public class AttachmentButtonConverter : FrameworkElement, IValueConverter
    {
        public static readonly DependencyProperty MaxAttachmentCountProperty =
            DependencyProperty.Register(
                "MaxAttachmentCount",
                typeof(int),
                typeof(AttachmentButtonConverter),
                new UIPropertyMetadata(3, OnMaxAttachmentCountChanged));
        public int MaxAttachmentCount
        {
            get { return (int)GetValue(MaxAttachmentCountProperty); }
            set { SetValue(MaxAttachmentCountProperty, value); }
        }
        private static void OnMaxAttachmentCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }


        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Parses the text form of the bound value, so a non-numeric value throws
            // FormatException. Example: with MaxAttachmentCount 3, a count of 2 gives true and a
            // count of 3 gives false.
            var b = int.Parse(value.ToString());
            if (b < MaxAttachmentCount)
                return true;
            else
                return false;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
