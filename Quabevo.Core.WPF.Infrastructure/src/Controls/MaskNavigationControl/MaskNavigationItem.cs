/*
 * A toggle button for use inside MaskNavigation that carries image paths for its visual states, a
 * new flag, an image size and a border visibility for its template, and enforces radio-like
 * checking. Its IsChecked metadata gets a coerce callback: while canCheckChange is true, checking
 * the item walks the parent's NavigationItems, setting each sibling false and the item itself
 * true, each with the guard lowered so the nested sets skip the logic. Any attempt to uncheck is
 * coerced back to true. A left mouse press is first routed through the parent's ItemActiveChanged
 * event, and without a parent the press is not passed to the base class at all.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Quabevo.Core.WPF.Infrastructure.Controls.MaskNavigationControl
{
    public class MaskNavigationItem : ToggleButton
    {
        #region Dependency Property

        public static readonly DependencyProperty IsNewProperty =
          DependencyProperty.Register("IsNew", typeof(bool), typeof(MaskNavigationItem), new UIPropertyMetadata(false));

        public bool IsNew
        {
            get { return (bool)GetValue(IsNewProperty); }
            set { SetValue(IsNewProperty, value); }
        }

        /// <summary>
        /// Defaults to 30; AffectsRender makes each change invalidate rendering.
        /// </summary>
        public static readonly DependencyProperty ImageSizeProperty =
            DependencyProperty.Register("ImageSize", typeof(double), typeof(MaskNavigationItem),
            new FrameworkPropertyMetadata(30.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double ImageSize
        {
            get { return (double)GetValue(ImageSizeProperty); }
            set { SetValue(ImageSizeProperty, value); }
        }

        public static readonly DependencyProperty NormalImageProperty =
            DependencyProperty.Register("NormalImage", typeof(string), typeof(MaskNavigationItem),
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


        public static readonly DependencyProperty MaskHoverImageProperty =
            DependencyProperty.Register("MaskHoverImage", typeof(string), typeof(MaskNavigationItem),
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


        public static readonly DependencyProperty MaskPressedImageProperty =
            DependencyProperty.Register("MaskPressedImage", typeof(string), typeof(MaskNavigationItem),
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

        public static readonly DependencyProperty MaskCheckedImageProperty =
            DependencyProperty.Register("MaskCheckedImage", typeof(string), typeof(MaskNavigationItem),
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

        public static readonly DependencyProperty DisabledImageProperty =
            DependencyProperty.Register("DisabledImage", typeof(string), typeof(MaskNavigationItem),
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
        /// Every image path property shares this callback, which runs only when a value actually
        /// changes. The path is read as a relative or absolute URI and the application is asked for
        /// that resource stream, which is not kept. A null or empty path is skipped.
        /// </summary>
        private static void ImageSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var path = (string)e.NewValue;
            if (!string.IsNullOrEmpty(path))
            {
                Application.GetResourceStream(new Uri(path, UriKind.RelativeOrAbsolute));
            }
        }

        /// <summary>
        /// Defaults to Hidden, so no border is shown until the value is set.
        /// </summary>
        public static readonly DependencyProperty BorderVisibilityProperty =
            DependencyProperty.Register("BorderVisibility", typeof(Visibility), typeof(MaskNavigationItem),
            new FrameworkPropertyMetadata(Visibility.Hidden, FrameworkPropertyMetadataOptions.AffectsRender));

        public Visibility BorderVisibility
        {
            get { return (Visibility)GetValue(BorderVisibilityProperty); }
            set { SetValue(BorderVisibilityProperty, value); }
        }
        #endregion

        /// <summary>
        /// Set by MaskNavigation when it prepares this item as a container. While it is null,
        /// checking affects only this item and mouse presses are not passed to the base class.
        /// </summary>
        public MaskNavigation MasterNavigation
        {
            get;
            set;
        }

        static MaskNavigationItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MaskNavigationItem), new FrameworkPropertyMetadata(typeof(MaskNavigationItem)));

            // Replaces the IsChecked metadata for this type only: default false, no change
            // callback, and the coerce callback below.
            ToggleButton.IsCheckedProperty.OverrideMetadata(typeof(MaskNavigationItem),
                new FrameworkPropertyMetadata(false, null, new CoerceValueCallback(OnIsCheckedPropertyValueChanged)));
        }
        /// <summary>
        /// Guard used while this callback sets other items, so those nested sets are not coerced
        /// again and do not recurse; MaskNavigation.ClearAllCheck drops it the same way.
        /// </summary>
        internal bool canCheckChange = true;
        /// <summary>
        /// Example: items A, B and C, with B checked, and the user checks C. The base value is
        /// true, so the loop sets A and B false and C true, each with its guard lowered so those
        /// nested coercions return their values unchanged, and then the callback returns true.
        /// </summary>
        private static object OnIsCheckedPropertyValueChanged(DependencyObject d, object basevalue)
        {
            var button = d as MaskNavigationItem;

            if (button != null && button.canCheckChange)
            {
                // The base value is a boxed bool? and is read through its text.
                if (bool.Parse(basevalue.ToString()))
                {
                    if (button.MasterNavigation != null)
                    {
                        foreach (var item in button.MasterNavigation.NavigationItems)
                        {
                            // The loop also reaches the item being coerced and sets it true with
                            // its own guard lowered, so that nested set does not re-enter this
                            // branch.
                            if (!item.Equals(button))
                            {
                                item.canCheckChange = false;
                                item.IsChecked = false;
                                item.canCheckChange = true;
                            }
                            else
                            {
                                item.canCheckChange = false;
                                item.IsChecked = true;
                                item.canCheckChange = true;

                            }
                        }
                    }
                    return basevalue;
                }
                else
                {
                    // Any non-true base value becomes true, so clicking a checked item leaves it
                    // checked, and setting false on an unchecked item checks it. Only a set made
                    // with the guard lowered, such as one from ClearAllCheck or a sibling's check,
                    // can store false.
                    return true;
                }
            }
            else
            {
                // With the guard lowered, or when d is not an item, the value passes through
                // unchanged.
                return basevalue;
            }
        }

      
        /// <summary>
        /// Raises ItemActivedChanged with null as the old value and this item as the new one. If a
        /// handler marks it handled, the base press handling that begins the toggle is skipped.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (MasterNavigation != null)
            {
                var args = MasterNavigation.ItemActiveChanged(null, this);
                if (!args.Handled)
                {
                    base.OnMouseLeftButtonDown(e);
                }
            }
        }
    }
}
