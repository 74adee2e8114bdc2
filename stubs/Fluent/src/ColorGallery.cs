// Stand-in for the ribbon's colour gallery (Fluent.ColorGallery, as this code drives it): grid layout, theme colours with their tints, and the selected colour; draws nothing of its own.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Fluent
{
    public enum ColorGalleryMode
    {
        CustomTheme
    }

    /// <summary>Which part of the gallery the selected colour came from.</summary>
    public enum SelectedColorCategory
    {
        AutomaticColor,
        NoColor,
        StandardColor,
        ThemeColor,
        ThemeColorTint
    }

    public class ColorGallery : Control
    {
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(
            "Mode", typeof(ColorGalleryMode), typeof(ColorGallery), new FrameworkPropertyMetadata(ColorGalleryMode.CustomTheme));

        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register(
            "Columns", typeof(int), typeof(ColorGallery), new FrameworkPropertyMetadata(10));

        public static readonly DependencyProperty StandardColorGridRowsProperty = DependencyProperty.Register(
            "StandardColorGridRows", typeof(int), typeof(ColorGallery), new FrameworkPropertyMetadata(1));

        public static readonly DependencyProperty ThemeColorGridRowsProperty = DependencyProperty.Register(
            "ThemeColorGridRows", typeof(int), typeof(ColorGallery), new FrameworkPropertyMetadata(5));

        public static readonly DependencyProperty UseCustomTintsProperty = DependencyProperty.Register(
            "UseCustomTints", typeof(bool), typeof(ColorGallery), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty ThemeColorsSourceProperty = DependencyProperty.Register(
            "ThemeColorsSource", typeof(IEnumerable<Color>), typeof(ColorGallery), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor", typeof(Color?), typeof(ColorGallery),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        /// <summary>Raised (bubbling) each time SelectedColor changes.</summary>
        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectedColorChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ColorGallery));

        public static readonly DependencyProperty AutomaticColorProperty = DependencyProperty.Register(
            "AutomaticColor", typeof(Color?), typeof(ColorGallery), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty IsAutomaticColorButtonVisibleProperty = DependencyProperty.Register(
            "IsAutomaticColorButtonVisible", typeof(bool), typeof(ColorGallery), new FrameworkPropertyMetadata(true));

        private readonly Dictionary<int, int[]> _tints = new Dictionary<int, int[]>();

        public event RoutedEventHandler SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var gallery = (ColorGallery)d;
            gallery.RaiseEvent(new RoutedEventArgs(SelectedColorChangedEvent, gallery));
        }

        public ColorGalleryMode Mode
        {
            get { return (ColorGalleryMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        public int StandardColorGridRows
        {
            get { return (int)GetValue(StandardColorGridRowsProperty); }
            set { SetValue(StandardColorGridRowsProperty, value); }
        }

        public int ThemeColorGridRows
        {
            get { return (int)GetValue(ThemeColorGridRowsProperty); }
            set { SetValue(ThemeColorGridRowsProperty, value); }
        }

        /// <summary>When true, the tints of each theme column come from SetTintThemeColorTintValues.</summary>
        public bool UseCustomTints
        {
            get { return (bool)GetValue(UseCustomTintsProperty); }
            set { SetValue(UseCustomTintsProperty, value); }
        }

        public IEnumerable<Color> ThemeColorsSource
        {
            get { return (IEnumerable<Color>)GetValue(ThemeColorsSourceProperty); }
            set { SetValue(ThemeColorsSourceProperty, value); }
        }

        public Color? SelectedColor
        {
            get { return (Color?)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public Color? AutomaticColor
        {
            get { return (Color?)GetValue(AutomaticColorProperty); }
            set { SetValue(AutomaticColorProperty, value); }
        }

        public bool IsAutomaticColorButtonVisible
        {
            get { return (bool)GetValue(IsAutomaticColorButtonVisibleProperty); }
            set { SetValue(IsAutomaticColorButtonVisibleProperty, value); }
        }

        /// <summary>Where the selected colour was picked; set together with SelectedColorIndex when a pick is made.</summary>
        public SelectedColorCategory SelectedColorCategory { get; protected set; }

        /// <summary>The picked cell's index in the grid (row * Columns + column).</summary>
        public int SelectedColorIndex { get; protected set; }

        /// <summary>Sets the tint percentages shown under one theme colour column.</summary>
        public void SetTintThemeColorTintValues(int column, int[] tintValues)
        {
            _tints[column] = tintValues;
        }
    }

    /// <summary>
    /// This stub MenuItem adds nothing to the WPF MenuItem it derives from, unlike Fluent's
    /// MenuItem, which adds ribbon behaviour such as its use in the quick access toolbar and key
    /// tips.
    /// </summary>
    public class MenuItem : System.Windows.Controls.MenuItem
    {
    }
}
