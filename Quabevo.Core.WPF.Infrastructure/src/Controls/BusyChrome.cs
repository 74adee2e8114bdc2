/*
 * A content control whose Content always mirrors its Message property. It draws a half-transparent
 * white background and centres the content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    /// <summary>
    /// Content of a BusyAdorner: a translucent cover over the busy element with the busy message
    /// in its centre.
    /// </summary>
    public class BusyChrome : ContentControl
    {
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(string), typeof(BusyChrome), new UIPropertyMetadata(null, OnMessageChanged));

        public BusyChrome()
        {
            // An alpha of 0x80 out of 0xFF makes the white cover about half opaque, so the element
            // beneath stays dimly visible.
            Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x80, 0xFF, 0xFF, 0xFF));
            HorizontalContentAlignment = HorizontalAlignment.Center;
            VerticalContentAlignment = VerticalAlignment.Center;
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        /// <summary>
        /// Copies each new Message into Content, so setting Message to null clears the shown text.
        /// </summary>
        private static void OnMessageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BusyChrome)d).Content = e.NewValue;
        }
    }
}
