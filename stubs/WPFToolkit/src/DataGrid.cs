// Stand-in for the WPF Toolkit's Microsoft.Windows.Controls.DataGrid: items, selection, columns and their display-index events; draws nothing of its own.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Microsoft.Windows.Controls
{
    public enum DataGridSelectionMode
    {
        Single,
        Extended
    }

    public class DataGridColumnEventArgs : EventArgs
    {
        public DataGridColumnEventArgs(DataGridColumn column)
        {
            Column = column;
        }

        public DataGridColumn Column { get; private set; }
    }

    public class DataGridRowEventArgs : EventArgs
    {
        public DataGridRowEventArgs(DataGridRow row)
        {
            Row = row;
        }

        public DataGridRow Row { get; private set; }
    }

    public class DataGrid : MultiSelector
    {
        /// <summary>
        /// This value is only stored, and no columns are made from the items. The toolkit generates
        /// a column per public property when it is true.
        /// </summary>
        public static readonly DependencyProperty AutoGenerateColumnsProperty = DependencyProperty.Register(
            "AutoGenerateColumns", typeof(bool), typeof(DataGrid), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            "IsReadOnly", typeof(bool), typeof(DataGrid), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(
            "SelectionMode", typeof(DataGridSelectionMode), typeof(DataGrid),
            new FrameworkPropertyMetadata(DataGridSelectionMode.Extended, OnSelectionModeChanged));

        /// <summary>
        /// This property, like CanUserReorderColumns, CanUserAddRows and CanUserDeleteRows, is
        /// stored but never read by this stub. In the toolkit these turn on column sorting, column
        /// dragging, the new-item row and row deletion.
        /// </summary>
        public static readonly DependencyProperty CanUserSortColumnsProperty = DependencyProperty.Register(
            "CanUserSortColumns", typeof(bool), typeof(DataGrid), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty CanUserReorderColumnsProperty = DependencyProperty.Register(
            "CanUserReorderColumns", typeof(bool), typeof(DataGrid), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty CanUserAddRowsProperty = DependencyProperty.Register(
            "CanUserAddRows", typeof(bool), typeof(DataGrid), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty CanUserDeleteRowsProperty = DependencyProperty.Register(
            "CanUserDeleteRows", typeof(bool), typeof(DataGrid), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty AlternatingRowBackgroundProperty = DependencyProperty.Register(
            "AlternatingRowBackground", typeof(Brush), typeof(DataGrid), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty RowStyleProperty = DependencyProperty.Register(
            "RowStyle", typeof(Style), typeof(DataGrid), new FrameworkPropertyMetadata(null));

        /// <summary>Raised when a row area is double-clicked with the left button.</summary>
        public static readonly RoutedEvent MouseLeftButtonDoubleClickEvent = EventManager.RegisterRoutedEvent(
            "MouseLeftButtonDoubleClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DataGrid));

        private readonly ObservableCollection<DataGridColumn> _columns = new ObservableCollection<DataGridColumn>();

        public DataGrid()
        {
            CanSelectMultipleItems = true;
            _columns.CollectionChanged += OnColumnsChanged;
        }

        public event EventHandler<DataGridColumnEventArgs> ColumnDisplayIndexChanged;

        public event EventHandler<DataGridRowEventArgs> LoadingRow;

        public event RoutedEventHandler MouseLeftButtonDoubleClick
        {
            add { AddHandler(MouseLeftButtonDoubleClickEvent, value); }
            remove { RemoveHandler(MouseLeftButtonDoubleClickEvent, value); }
        }

        public ObservableCollection<DataGridColumn> Columns
        {
            get { return _columns; }
        }

        public bool AutoGenerateColumns
        {
            get { return (bool)GetValue(AutoGenerateColumnsProperty); }
            set { SetValue(AutoGenerateColumnsProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public DataGridSelectionMode SelectionMode
        {
            get { return (DataGridSelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        public bool CanUserSortColumns
        {
            get { return (bool)GetValue(CanUserSortColumnsProperty); }
            set { SetValue(CanUserSortColumnsProperty, value); }
        }

        public bool CanUserReorderColumns
        {
            get { return (bool)GetValue(CanUserReorderColumnsProperty); }
            set { SetValue(CanUserReorderColumnsProperty, value); }
        }

        public bool CanUserAddRows
        {
            get { return (bool)GetValue(CanUserAddRowsProperty); }
            set { SetValue(CanUserAddRowsProperty, value); }
        }

        public bool CanUserDeleteRows
        {
            get { return (bool)GetValue(CanUserDeleteRowsProperty); }
            set { SetValue(CanUserDeleteRowsProperty, value); }
        }

        public Brush AlternatingRowBackground
        {
            get { return (Brush)GetValue(AlternatingRowBackgroundProperty); }
            set { SetValue(AlternatingRowBackgroundProperty, value); }
        }

        public Style RowStyle
        {
            get { return (Style)GetValue(RowStyleProperty); }
            set { SetValue(RowStyleProperty, value); }
        }

        /// <summary>Brings the row of the item into view, when a row has been made for it.</summary>
        public void ScrollIntoView(object item)
        {
            var row = ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;
            // Nothing happens unless a row has already been made for the item. The toolkit grid
            // also scrolls to items whose rows are not yet generated.
            if (row != null)
            {
                row.BringIntoView();
            }
        }

        /// <summary>Brings the row of the item into view; no cells are drawn here, so the column adds nothing.</summary>
        public void ScrollIntoView(object item, DataGridColumn column)
        {
            ScrollIntoView(item);
        }

        protected virtual void OnColumnDisplayIndexChanged(DataGridColumnEventArgs e)
        {
            var handler = ColumnDisplayIndexChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal void RaiseColumnDisplayIndexChanged(DataGridColumn column)
        {
            OnColumnDisplayIndexChanged(new DataGridColumnEventArgs(column));
        }

        protected virtual void OnLoadingRow(DataGridRowEventArgs e)
        {
            var handler = LoadingRow;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (e.ChangedButton == MouseButton.Left)
            {
                RaiseEvent(new RoutedEventArgs(MouseLeftButtonDoubleClickEvent, this));
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DataGridRow();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is DataGridRow;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var row = (DataGridRow)element;
            row.Item = item;
            if (RowStyle != null && row.ReadLocalValue(StyleProperty) == DependencyProperty.UnsetValue)
            {
                row.Style = RowStyle;
            }

            OnLoadingRow(new DataGridRowEventArgs(row));
        }

        private static void OnSelectionModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (DataGrid)d;
            grid.CanSelectMultipleItems = (DataGridSelectionMode)e.NewValue == DataGridSelectionMode.Extended;
        }

        /// <summary>A column joins the grid at the end of the display order unless it brings its own index.</summary>
        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // In this stub, removing a column leaves the other columns' display indices as they
            // were, and a column added with its own index shifts none of the rest. The toolkit
            // renumbers the other columns and raises ColumnDisplayIndexChanged for each of them.
            if (e.OldItems != null)
            {
                foreach (DataGridColumn column in e.OldItems)
                {
                    column.DataGridOwner = null;
                }
            }

            if (e.NewItems != null)
            {
                foreach (DataGridColumn column in e.NewItems)
                {
                    column.DataGridOwner = this;
                    if (column.DisplayIndex < 0)
                    {
                        column.SetDisplayIndexSilently(_columns.IndexOf(column));
                    }
                }
            }
        }
    }
}
