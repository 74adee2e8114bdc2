/*
 * Sets an Image's source from a path given through the attached SourceEx property, switching to a
 * language-specific file where one applies. Each change of SourceEx runs the callback. An empty
 * path hides the image. Otherwise the callback rewrites the path for the current
 * LanguageReader.Enviroment, builds a BitmapImage from it, and shows the image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class ImageMultiLanguageExtension
    {
        public static readonly DependencyProperty SourceExProperty = DependencyProperty.RegisterAttached("SourceEx",
            typeof(string), typeof(ImageMultiLanguageExtension), new PropertyMetadata(string.Empty, ImageSourceExChanged));

        public static string GetSourceEx(Image obj)
        {
            return (string)obj.GetValue(SourceExProperty);
        }

        public static void SetSourceEx(Image obj, string value)
        {
            obj.SetValue(SourceExProperty, value);
        }

        private static void ImageSourceExChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var img = d as Image;
            // A null new value does nothing, so the image keeps its previous source and
            // visibility.
            if (img != null && e.NewValue != null)
            {
                string key = e.NewValue.ToString();
                if (string.IsNullOrEmpty(key))
                {
                    img.Visibility = Visibility.Collapsed;
                    return;
                }
                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // The Uri(string) constructor throws UriFormatException for a relative path, so
                // the key must be an absolute URI, such as a pack URI.
                bitmapImage.UriSource = new Uri(ChangedSourceForLanguage(key));
                bitmapImage.EndInit();
                img.Source = bitmapImage;
                img.Visibility = Visibility.Visible;
            }
        }

        private static string ChangedSourceForLanguage(string url)
        {
            string fileType = string.Empty;
            // Only .jpg and .png get a language suffix, and .jpg is checked first. Any other path
            // is returned unchanged.
            if (url.Contains(".jpg"))
                fileType = ".jpg";
            else
            {
                if (url.Contains(".png"))
                    fileType = ".png";
            }
            if (fileType.IsNullOrEmpty()) return url;
            switch (LanguageReader.Enviroment)
            {
                case LanguageEnvironment.EnUS:
                    // The suffix goes before the last match of the extension, so a/logo.png
                    // becomes a/logo_en.png.
                    url = url.Insert(url.LastIndexOf(fileType), "_en");
                    break;
                case LanguageEnvironment.JaJP:
                    url = url.Insert(url.LastIndexOf(fileType), "_jp");
                    break;
                default:
                    url = url;
                    break;
            }
            return url;
        }
    }
}
