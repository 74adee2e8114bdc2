/*
 * Implements a WPF drop-down color picker: a combo box that hosts a theme color gallery, with a
 * swatch showing the current choice. SelectedColor holds either a Color or a string that
 * SpreadUtility.GetThemeColor resolves to a theme color. When the gallery loads, it is bound to
 * this control's automatic-color settings and seeded with the current selection. Picking in the
 * gallery writes back to SelectedColor, whose change callback repaints the swatch and raises the
 * bubbling SelectedColorChanged event. A flag set during seeding keeps that seeding from closing
 * the drop-down.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using Quabevo.Module.CustomOutPut.Common;
using System.Windows.Media;

namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    /// <summary>
    /// ComboColorGallery.xaml の相互作用ロジック
    /// </summary>
    public partial class ComboColorGallery : UserControl
    {
        public static readonly DependencyProperty SelectedColorProperty;
        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty IsAutomaticColorButtonVisibleProperty;
        public static readonly DependencyProperty AutomaticColorProperty;
        public static readonly DependencyProperty IsMoreColorsButtonVisibleProperty;
        public static readonly DependencyProperty IsNoColorButtonVisibleProperty;
        public static readonly RoutedEvent SelectedColorChangedEvent;

        /// <summary>
        /// Accepts a Color or a theme color name string. Values of other types are stored, but they
        /// neither paint the swatch nor get resolved by GetSelectedColor.
        /// </summary>
        public object SelectedColor
        {
            get { return (object)this.GetValue(SelectedColorProperty); }
            set { this.SetValue(SelectedColorProperty, value); }
        }

        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        public bool IsAutomaticColorButtonVisible
        {
            get { return (bool)this.GetValue(IsAutomaticColorButtonVisibleProperty); }
            set { this.SetValue(IsAutomaticColorButtonVisibleProperty, value); }
        }

        public System.Nullable<Color> AutomaticColor
        {
            get { return (System.Nullable<Color>)this.GetValue(AutomaticColorProperty); }
            set { this.SetValue(AutomaticColorProperty, value); }
        }

        public bool IsMoreColorsButtonVisible
        {
            get { return (bool)this.GetValue(IsMoreColorsButtonVisibleProperty); }
            set { this.SetValue(IsMoreColorsButtonVisibleProperty, value); }
        }

        public bool IsNoColorButtonVisible
        {
            get { return (bool)this.GetValue(IsNoColorButtonVisibleProperty); }
            set { this.SetValue(IsNoColorButtonVisibleProperty, value); }
        }

        static ComboColorGallery() 
	    {
            // The default is Colors.Black, the same fill the swatch uses when SelectedColor is
            // null.
            SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(object), typeof(Quabevo.Module.CustomOutPut.Views.CustomOutputView.ComboColorGallery), new UIPropertyMetadata(Colors.Black, new PropertyChangedCallback(Quabevo.Module.CustomOutPut.Views.CustomOutputView.ComboColorGallery.OnSelectedColorChanged)));
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(Quabevo.Module.CustomOutPut.Views.CustomOutputView.ComboColorGallery));
            IsAutomaticColorButtonVisibleProperty = DependencyProperty.Register("IsAutomaticColorButtonVisible", typeof(bool), typeof(Quabevo.Module.CustomOutPut.Views.CustomOutputView.ComboColorGallery), new UIPropertyMetadata(true));
            AutomaticColorProperty = DependencyProperty.Register("AutomaticColor", typeof(System.Nullable<Color>), typeof(Quabevo.Module.CustomOutPut.Views.CustomOutputView.ComboColorGallery), new UIPropertyMetadata(SystemColors.WindowTextColor));
            IsMoreColorsButtonVisibleProperty = DependencyProperty.Register("IsMoreColorsButtonVisible", typeof(bool), typeof(Quabevo.Module.CustomOutPut.Views.CustomOutputView.ComboColorGallery), new UIPropertyMetadata(true));
            IsNoColorButtonVisibleProperty = DependencyProperty.Register("IsNoColorButtonVisible", typeof(bool), typeof(Quabevo.Module.CustomOutPut.Views.CustomOutputView.ComboColorGallery), new UIPropertyMetadata(true));
            SelectedColorChangedEvent = EventManager.RegisterRoutedEvent("SelectedColorChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Quabevo.Module.CustomOutPut.Views.CustomOutputView.ComboColorGallery));
	    }

        public ComboColorGallery()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// True only while GalleryFillColor_Loaded pushes the current selection into the gallery,
        /// so galleryFillColor_SelectedColorChanged can tell seeding apart from a user pick.
        /// </summary>
        private bool _isGalleryInitialize = false;
        private void GalleryFillColor_Loaded(object sender, RoutedEventArgs e)
        {
            var galleryFillColor = sender as SpreadThemeColorGallery;

            // プロパティ
            galleryFillColor.SetBinding(Fluent.ColorGallery.IsAutomaticColorButtonVisibleProperty, new Binding("IsAutomaticColorButtonVisible") { Source = this });
            galleryFillColor.SetBinding(Fluent.ColorGallery.AutomaticColorProperty, new Binding("AutomaticColor") { Source = this });

            _isGalleryInitialize = true;
            // 選択色初期化
            if(this.SelectedColor is Color) galleryFillColor.SelectedColor = (Color)this.SelectedColor;
            else if(this.SelectedColor is string) galleryFillColor.SelectedColor = SpreadUtility.GetThemeColor(this.SelectedColor as string);
            _isGalleryInitialize = false;
        }

        public bool IsIntegrated { get; internal set; }

        /// <summary>
        /// Resolves SelectedColor to a concrete Color: a string goes through the theme lookup and a
        /// Color is returned as is. Anything else, including null, falls back to
        /// SystemColors.WindowTextColor.
        /// </summary>
        public Color GetSelectedColor()
        {
            if(this.SelectedColor is string) return SpreadUtility.GetThemeColor(this.SelectedColor as string);
            else if(this.SelectedColor is Color) return (Color)this.SelectedColor;
            else return SystemColors.WindowTextColor;
        }

        /// <summary>
        /// WPF calls this only when the stored value changes, so assigning the same color again
        /// repaints nothing and raises no event.
        /// </summary>
        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var gallery = d as Quabevo.Module.CustomOutPut.Views.CustomOutputView.ComboColorGallery;

            // Null paints black. A value that is neither a string nor a Color leaves the previous
            // fill unchanged.
            if(gallery.SelectedColor != null)
            {
                if(gallery.SelectedColor is string)
                {
                    gallery.colorItem.Fill = new SolidColorBrush(SpreadUtility.GetThemeColor(gallery.SelectedColor as string));
                }
                else if(gallery.SelectedColor is Color) gallery.colorItem.Fill = new SolidColorBrush((Color)gallery.SelectedColor);

            }
            else gallery.colorItem.Fill = new SolidColorBrush(Colors.Black);

            if (SelectedColorChangedEvent != null)
            {
                // Raised after the swatch is repainted, so bubbling handlers already see the new
                // fill.
                gallery.RaiseEvent(new RoutedEventArgs(SelectedColorChangedEvent, gallery));
            }
        }

        public event RoutedEventHandler SelectedColorChanged
        {
            add { this.AddHandler(SelectedColorChangedEvent, value); }
            remove { this.RemoveHandler(SelectedColorChangedEvent, value); }
        }

        /// <summary>
        /// Closes the drop-down when the left button is released over the gallery, in addition to
        /// the close on selection change.
        /// </summary>
        private void galleryFillColor_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            comboColor.IsDropDownOpen = false;
        }

        private void galleryFillColor_SelectedColorChanged(object sender, RoutedEventArgs e)
        {
            var galleryFillColor = sender as SpreadThemeColorGallery;
            // This assignment triggers OnSelectedColorChanged, which repaints the swatch and
            // raises SelectedColorChanged for the outer element tree.
            this.SelectedColor = galleryFillColor.GetSelectedColor();
            // Skipped while seeding, so loading the gallery's initial selection does not close the
            // drop-down that was just opened.
            if (control.comboColor.IsDropDownOpen && !_isGalleryInitialize)
                control.comboColor.IsDropDownOpen = false;
        }
    }
}
