/*
 * Lets XAML attach a free-form LogTag string to any DependencyObject, read and written through the
 * static Get/Set pair.
 */
using System.Windows;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class AccessLogHelper
    {
        /// <summary>
        /// The default is an empty string, so GetLogTag returns "" rather than null when no tag was
        /// set.
        /// </summary>
        public static readonly DependencyProperty LogTagProperty = DependencyProperty.RegisterAttached("LogTag", typeof(string), typeof(AccessLogHelper), new PropertyMetadata(""));

        public static string GetLogTag(DependencyObject obj)
        {
            return (string)obj.GetValue(LogTagProperty);
        }

        public static void SetLogTag(DependencyObject obj, string value)
        {
            obj.SetValue(LogTagProperty, value);
        }
    }
}
