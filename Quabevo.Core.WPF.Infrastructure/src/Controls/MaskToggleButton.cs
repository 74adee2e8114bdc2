/*
 * A standalone toggle button that exposes image paths for its normal, hover, pressed, checked and
 * disabled states, an image size and a border visibility, all for its default style to use. It
 * keeps ToggleButton's own checking behaviour and has no group logic, unlike MaskNavigationItem.
 * Setting any image path to a non-empty value asks the application for the resource at that path
 * when the value changes. The static constructor ties the control to a default style keyed by its
 * own type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    public class MaskToggleButton : ToggleButton
    {
        #region Dependency Property
        /// <summary>
        /// Defaults to 30; AffectsRender makes each change invalidate rendering.
        /// </summary>
        public static readonly DependencyProperty ImageSizeProperty =
            DependencyProperty.Register("ImageSize", typeof(double), typeof(MaskToggleButton),
            new FrameworkPropertyMetadata(30.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double ImageSize
        {
            get { return (double)GetValue(ImageSizeProperty); }
            set { SetValue(ImageSizeProperty, value); }
        }

        /// <summary>
        /// Each image path defaults to an empty string, so ImageSourceChanged requests nothing
        /// until a path is set. The callback fires only when the stored value actually changes, so
        /// setting the same path again does not request it a second time.
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty =
            DependencyProperty.Register("NormalImage", typeof(string), typeof(MaskToggleButton),
             new FrameworkPropertyMetadata(string.Empty,
             FrameworkPropertyMetadataOptions.AffectsRender, ImageSourceChanged));

        public string NormalImage
        {
            get
            {
                return (string)GetValue(NormalImageProperty);
            }

            set
            {
                SetValue(NormalImageProperty, value);
            }
        }


        /// <summary>
        /// Hover image path; it shares the default, render option and change callback of
        /// NormalImage.
        /// </summary>
        public static readonly DependencyProperty MaskHoverImageProperty =
            DependencyProperty.Register("MaskHoverImage", typeof(string), typeof(MaskToggleButton),
                 new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender, ImageSourceChanged));

        public string MaskHoverImage
        {
            get
            {
                return (string)GetValue(MaskHoverImageProperty);
            }

            set
            {
                SetValue(MaskHoverImageProperty, value);
            }
        }


        /// <summary>
        /// Pressed image path; it shares the default, render option and change callback of
        /// NormalImage.
        /// </summary>
        public static readonly DependencyProperty MaskPressedImageProperty =
            DependencyProperty.Register("MaskPressedImage", typeof(string), typeof(MaskToggleButton),
             new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender, ImageSourceChanged));

        public string MaskPressedImage
        {
            get
            {
                return (string)GetValue(MaskPressedImageProperty);
            }

            set
            {
                SetValue(MaskPressedImageProperty, value);
            }
        }

        /// <summary>
        /// Checked image path; it is only a string, and it is left to the template to decide how
        /// the path is shown.
        /// </summary>
        public static readonly DependencyProperty MaskCheckedImageProperty =
            DependencyProperty.Register("MaskCheckedImage", typeof(string), typeof(MaskToggleButton),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender, ImageSourceChanged));

        public string MaskCheckedImage
        {
            get
            {
                return (string)GetValue(MaskCheckedImageProperty);
            }
            set
            {
                SetValue(MaskCheckedImageProperty, value);
            }
        }

        /// <summary>
        /// Disabled image path; it shares the default, render option and change callback of
        /// NormalImage.
        /// </summary>
        public static readonly DependencyProperty DisabledImageProperty =
            DependencyProperty.Register("DisabledImage", typeof(string), typeof(MaskToggleButton),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender, ImageSourceChanged));

        public string DisabledImage
        {
            get
            {
                return (string)GetValue(DisabledImageProperty);
            }
            set
            {
                SetValue(DisabledImageProperty, value);
            }
        }

        /// <summary>
        /// Builds a Uri from the new value and asks the application for that resource stream; the
        /// stream is not kept. The value may be a relative or an absolute URI; an empty value is
        /// skipped.
        /// </summary>
        private static void ImageSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty((string)e.NewValue))
            {
                return;
            }
            Application.GetResourceStream(new Uri((string)e.NewValue, UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// Defaults to Hidden, so no border is shown until the value is set.
        /// </summary>
        public static readonly DependencyProperty BorderVisibilityProperty =
            DependencyProperty.Register("BorderVisibility", typeof(Visibility), typeof(MaskToggleButton),
            new FrameworkPropertyMetadata(Visibility.Hidden, FrameworkPropertyMetadataOptions.AffectsRender));

        public Visibility BorderVisibility
        {
            get { return (Visibility)GetValue(BorderVisibilityProperty); }
            set { SetValue(BorderVisibilityProperty, value); }
        }
        #endregion



        /// <summary>
        /// Points DefaultStyleKey at this type, so the theme style keyed by MaskToggleButton is
        /// applied instead of ToggleButton's style.
        /// </summary>
        static MaskToggleButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MaskToggleButton), new FrameworkPropertyMetadata(typeof(MaskToggleButton)));
        }

    }
}
