// Stand-in for the WPF Toolkit's DataGrid columns (Microsoft.Windows.Controls): header, width, visibility and display order; draws no cells.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace Microsoft.Windows.Controls
{
    /// <summary>x:Name on a column in XAML gives the view a field and, through the name scope, the ColumnName.</summary>
    public abstract class DataGridColumn : DependencyObject
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header", typeof(object), typeof(DataGridColumn), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register(
            "Width", typeof(DataGridLength), typeof(DataGridColumn), new FrameworkPropertyMetadata(DataGridLength.Auto));

        public static readonly DependencyProperty VisibilityProperty = DependencyProperty.Register(
            "Visibility", typeof(Visibility), typeof(DataGridColumn), new FrameworkPropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            "IsReadOnly", typeof(bool), typeof(DataGridColumn), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty CanUserSortProperty = DependencyProperty.Register(
            "CanUserSort", typeof(bool), typeof(DataGridColumn), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// The toolkit's column throws ArgumentOutOfRangeException when, inside a grid,
        /// DisplayIndex is below 0 or not below the grid's Columns.Count; this stub takes any int.
        /// Each change not made through SetDisplayIndexSilently is passed to an owning grid's
        /// RaiseColumnDisplayIndexChanged.
        /// </summary>
        public static readonly DependencyProperty DisplayIndexProperty = DependencyProperty.Register(
            "DisplayIndex", typeof(int), typeof(DataGridColumn), new FrameworkPropertyMetadata(-1, OnDisplayIndexChanged));

        private bool _settingDisplayIndexSilently;

        private string _columnName;

        /// <summary>The column's name: the one set, else its x:Name in the name scope above the owning grid.</summary>
        public string ColumnName
        {
            get { return _columnName ?? NameInScope(); }
            set { _columnName = value; }
        }

        private string NameInScope()
        {
            for (DependencyObject d = DataGridOwner; d != null; d = LogicalTreeHelper.GetParent(d))
            {
                var scope = NameScope.GetNameScope(d) as NameScope;
                if (scope != null)
                {
                    return scope.Where(p => p.Value == this).Select(p => p.Key).FirstOrDefault();
                }
            }
            return null;
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public DataGridLength Width
        {
            get { return (DataGridLength)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        /// <summary>The width in pixels when Width is absolute; 0 otherwise, as no layout runs here.</summary>
        public double ActualWidth
        {
            get { return Width.IsAbsolute ? Width.Value : 0.0; }
        }

        public Visibility Visibility
        {
            get { return (Visibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public bool CanUserSort
        {
            get { return (bool)GetValue(CanUserSortProperty); }
            set { SetValue(CanUserSortProperty, value); }
        }

        public int DisplayIndex
        {
            get { return (int)GetValue(DisplayIndexProperty); }
            set { SetValue(DisplayIndexProperty, value); }
        }

        internal DataGrid DataGridOwner { get; set; }

        internal void SetDisplayIndexSilently(int index)
        {
            _settingDisplayIndexSilently = true;
            try
            {
                DisplayIndex = index;
            }
            finally
            {
                _settingDisplayIndexSilently = false;
            }
        }

        private static void OnDisplayIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var column = (DataGridColumn)d;
            if (!column._settingDisplayIndexSilently && column.DataGridOwner != null)
            {
                column.DataGridOwner.RaiseColumnDisplayIndexChanged(column);
            }
        }
    }

    public abstract class DataGridBoundColumn : DataGridColumn
    {
        public BindingBase Binding { get; set; }
    }

    public class DataGridTextColumn : DataGridBoundColumn
    {
    }

    public class DataGridTemplateColumn : DataGridColumn
    {
        public static readonly DependencyProperty CellTemplateProperty = DependencyProperty.Register(
            "CellTemplate", typeof(DataTemplate), typeof(DataGridTemplateColumn), new FrameworkPropertyMetadata(null));

        public DataTemplate CellTemplate
        {
            get { return (DataTemplate)GetValue(CellTemplateProperty); }
            set { SetValue(CellTemplateProperty, value); }
        }
    }
}
