/*
 * Extends GroupBox with an icon path string and a second header object. The static constructor
 * registers both properties and points the default style key at this type, so a style keyed to
 * GroupBoxEx is looked up instead of the GroupBox one. A new icon path is checked first: null,
 * empty or unparsable values are ignored, and anything else is opened through
 * Application.GetResourceStream.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    public class GroupBoxEx : GroupBox
    {
        public static readonly DependencyProperty IconSourceProperty;

        static GroupBoxEx()
        {
            // Defaults to an empty path; AffectsRender makes every change invalidate rendering,
            // and IconSourceChanged runs on each new value.
            IconSourceProperty = DependencyProperty.Register("IconSource", typeof(string), typeof(GroupBoxEx),
                                                             new FrameworkPropertyMetadata(@"",
                                                                                           FrameworkPropertyMetadataOptions
                                                                                               .AffectsRender,
                                                                                           new
                                                                                           PropertyChangedCallback(
                                                                                               IconSourceChanged)));
            // Takes any object and starts as null.
            ExternHeaderProperty = DependencyProperty.Register("ExternHeader", typeof(object), typeof(GroupBoxEx), new UIPropertyMetadata());
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GroupBoxEx), new FrameworkPropertyMetadata(typeof(GroupBoxEx)));
        }

        public string IconSource
        {
            get { return (string)GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }
        }

        private static void IconSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Empty values and strings that cannot be parsed as a relative or absolute URI are skipped.
            string newSource = e.NewValue as string;
            if (string.IsNullOrEmpty(newSource))
                return;
            Uri tempUri;
            if (!Uri.TryCreate(newSource, UriKind.RelativeOrAbsolute, out tempUri))
                return;
            // Only reached with a non-empty string that Uri.TryCreate accepted as a relative or
            // absolute URI.
            StreamResourceInfo ssi = Application.GetResourceStream(tempUri);
        }

        public static readonly DependencyProperty ExternHeaderProperty;

        public object ExternHeader
        {
            get { return (object)GetValue(ExternHeaderProperty); }
            set { SetValue(ExternHeaderProperty, value); }
        }
    }
}
