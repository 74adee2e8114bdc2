/*
 * An items control that adds dependency properties for a header column collection, a header cell
 * template, row header and viewport widths, a horizontal offset and two row-hiding flags. Layout
 * and rendering are left to the theme style keyed by its own type. Assigning HeaderColumns forces
 * a relayout through a coercion callback.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Controls.ContrastGridControl
{
    public class ContrastGrid : ItemsControl
    {
        public static readonly DependencyProperty HeaderColumnsProperty;


        public static readonly DependencyProperty ColumnHeaderContentTemplateProperty;
        public static readonly DependencyProperty RowHeaderWidthProperty;
        public static readonly DependencyProperty HorizontalOffsetProperty;
        public static readonly DependencyProperty ScrollableWidthProperty;
        public static readonly DependencyProperty VieeportWidthProperty;

        public static readonly DependencyProperty IsHideWhenRowEmptyProperty;
        public static readonly DependencyProperty IsHideWhenRowSameProperty;


        static ContrastGrid()
        {
            // OnHeaderColumnsChanged is passed as the coerce callback, not the change callback, so
            // it runs whenever the value is coerced, including each time it is set.
            HeaderColumnsProperty = DependencyProperty.Register("HeaderColumns", typeof(IEnumerable), typeof(ContrastGrid), new UIPropertyMetadata(null, null, OnHeaderColumnsChanged));
            ColumnHeaderContentTemplateProperty = DependencyProperty.Register("ColumnHeaderContentTemplate", typeof(DataTemplate),
                typeof(ContrastGrid), new UIPropertyMetadata(null));

            RowHeaderWidthProperty = DependencyProperty.Register("RowHeaderWidth", typeof(double),
                typeof(ContrastGrid), new UIPropertyMetadata(100.0));

            HorizontalOffsetProperty = DependencyProperty.Register("HorizontalOffset", typeof(double),
                typeof(ContrastGrid), new UIPropertyMetadata(0.0, OnHorizontalOffsetPropertyChanged));

            // This defaults to NaN rather than a number, so until something assigns it the width
            // reads as unset, and any arithmetic on it yields NaN.
            ScrollableWidthProperty = DependencyProperty.Register("ScrollableWidth", typeof(double),
               typeof(ContrastGrid), new UIPropertyMetadata(double.NaN));

            VieeportWidthProperty = DependencyProperty.Register("VieeportWidth", typeof(double),
               typeof(ContrastGrid), new UIPropertyMetadata(500.0));

            IsHideWhenRowEmptyProperty = DependencyProperty.Register("IsHideWhenRowEmpty", typeof(bool),
                  typeof(ContrastGrid), new UIPropertyMetadata(false));

            IsHideWhenRowSameProperty = DependencyProperty.Register("IsHideWhenRowSame", typeof(bool),
                 typeof(ContrastGrid), new UIPropertyMetadata(false));

            // The control looks up its default style by the ContrastGrid type key, so its visuals
            // come from a theme style rather than the ItemsControl one.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ContrastGrid), new FrameworkPropertyMetadata(typeof(ContrastGrid)));
        }

        public ContrastGrid()
        {
            // This differs from the registered default of 0.0, so a constructed grid carries a
            // local value and OnHorizontalOffsetPropertyChanged fires once during construction.
            HorizontalOffset = 0.0001;
        }


        public IEnumerable HeaderColumns
        {
            get { return (IEnumerable)GetValue(HeaderColumnsProperty); }
            set { SetValue(HeaderColumnsProperty, value); }
        }
        private static object OnHeaderColumnsChanged(DependencyObject d, object basevalue)
        {
            var grid = d as ContrastGrid;
            // The width is collapsed to 0 and a synchronous layout pass runs before NaN (auto
            // width) is restored. This forces the grid to be remeasured from scratch, so it sizes
            // to the new columns instead of keeping its previous width. The base value is returned
            // unchanged, so the coercion never alters what was assigned.
            grid.Width = 0;
            grid.UpdateLayout();
            grid.Width = double.NaN;
            return basevalue;
        }

        public DataTemplate ColumnHeaderContentTemplate
        {
            get { return (DataTemplate)GetValue(ColumnHeaderContentTemplateProperty); }
            set { SetValue(ColumnHeaderContentTemplateProperty, value); }
        }


        public double RowHeaderWidth
        {
            get { return (double)GetValue(RowHeaderWidthProperty); }
            set { SetValue(RowHeaderWidthProperty, value); }
        }


        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        private static void OnHorizontalOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        public double ScrollableWidth
        {
            get { return (double)GetValue(ScrollableWidthProperty); }
            set { SetValue(ScrollableWidthProperty, value); }
        }

        public double ViewportWidth
        {
            get { return (double)GetValue(VieeportWidthProperty); }
            set { SetValue(VieeportWidthProperty, value); }
        }

        public bool IsHideWhenRowEmpty
        {
            get { return (bool)GetValue(IsHideWhenRowEmptyProperty); }
            set { SetValue(IsHideWhenRowEmptyProperty, value); }
        }

        public bool IsHideWhenRowSame
        {
            get { return (bool)GetValue(IsHideWhenRowSameProperty); }
            set { SetValue(IsHideWhenRowSameProperty, value); }
        }

        private IEnumerable _dataSource;
    }
}
