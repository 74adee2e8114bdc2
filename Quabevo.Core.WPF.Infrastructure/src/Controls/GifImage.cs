/*
 * A UserControl that reloads its content whenever Source changes. It reads the whole GIF into
 * memory, from disk for an absolute file URI and from the application's resources otherwise, hands
 * the bytes to a GifAnimation and shows that animation as Content. Any failure leaves the control
 * empty and raises ImageFailed instead of throwing.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    /// <summary>
    /// Shows the animated GIF named by Source (a pack or file URI). A GIF that cannot be loaded
    /// raises ImageFailed with the exception.
    /// </summary>
    public class GifImage : UserControl
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(string), typeof(GifImage), new UIPropertyMetadata(null, OnSourceChanged));

        public static readonly RoutedEvent ImageFailedEvent =
            EventManager.RegisterRoutedEvent("ImageFailed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GifImage));

        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public event RoutedEventHandler ImageFailed
        {
            add { AddHandler(ImageFailedEvent, value); }
            remove { RemoveHandler(ImageFailedEvent, value); }
        }

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((GifImage)d).Load(e.NewValue as string);
        }

        private void Load(string source)
        {
            // Cleared first, so a null or empty Source, or a load that throws, shows nothing from
            // the previous image.
            Content = null;
            if (string.IsNullOrEmpty(source)) return;
            try
            {
                var uri = new Uri(source, UriKind.RelativeOrAbsolute);
                // The bytes are copied into memory, so the file or resource stream is closed
                // before the animation is built.
                var memory = new MemoryStream();
                if (uri.IsAbsoluteUri && uri.IsFile)
                {
                    using (var file = File.OpenRead(uri.LocalPath)) file.CopyTo(memory);
                }
                else
                {
                    // Relative and pack URIs are read from the application's resources. A resource
                    // that cannot be found ends in the catch below.
                    var resource = Application.GetResourceStream(uri);
                    using (var stream = resource.Stream) stream.CopyTo(memory);
                }
                var animation = new GifAnimation();
                animation.CreateGifAnimation(memory);
                Content = animation;
            }
            catch (Exception ex)
            {
                // The event bubbles, so a parent can handle the failures of several images in one
                // place.
                RaiseEvent(new GifImageExceptionRoutedEventArgs(ImageFailedEvent, this) { ErrorException = ex });
            }
        }
    }
}
