namespace Quabevo.Core.WPF.Common.GrapeWindow
{
    using System.Windows;

    /// <summary>
    /// Window drawn with its own frame instead of the system (Aero) one; CaptionContent is what its
    /// caption bar shows. CaptionContent can also be set on a plain Window (attached form).
    /// </summary>
    public class NoAeroWindow : Window
    {
        public static readonly DependencyProperty CaptionContentProperty =
            DependencyProperty.RegisterAttached("CaptionContent", typeof(object), typeof(NoAeroWindow), new FrameworkPropertyMetadata(null));

        public NoAeroWindow()
        {
            WindowStyle = WindowStyle.None;
        }

        public object CaptionContent
        {
            get { return GetValue(CaptionContentProperty); }
            set { SetValue(CaptionContentProperty, value); }
        }

        public static object GetCaptionContent(DependencyObject window)
        {
            return window.GetValue(CaptionContentProperty);
        }

        public static void SetCaptionContent(DependencyObject window, object value)
        {
            window.SetValue(CaptionContentProperty, value);
        }
    }
}
