// Stand-in for GrapeCity.Windows.SpreadSheet.Data.Worksheet: an in-memory sheet of values, tags, styles, spans, selections and floating objects; draws nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace GrapeCity.Windows.SpreadSheet.Data
{
    public partial class Worksheet : INotifyPropertyChanged
    {
        private readonly Dictionary<long, CellEntry> _entries = new Dictionary<long, CellEntry>();
        private readonly Dictionary<int, StyleInfo> _rowStyles = new Dictionary<int, StyleInfo>();
        private readonly Dictionary<int, StyleInfo> _columnStyles = new Dictionary<int, StyleInfo>();
        private readonly List<CellRange> _selections = new List<CellRange>();
        private readonly SheetSpanModel _spanModel = new SheetSpanModel();
        private readonly ObservableCollection<Picture> _pictures = new ObservableCollection<Picture>();
        private readonly SpreadCharts _charts = new SpreadCharts();
        private readonly ObservableCollection<SpreadSurfaceChart> _surfaceCharts = new ObservableCollection<SpreadSurfaceChart>();
        private string _name;
        private int _rowCount;
        private int _columnCount;

        public Worksheet()
            : this(string.Empty)
        {
        }

        public Worksheet(string name)
        {
            _name = name;
            _rowCount = 200;
            _columnCount = 20;
            DefaultStyle = new StyleInfo();
            PrintInfo = new PrintInfo();
            Cells = new CellIndexer(this);
            Rows = new RowIndexer(this);
            Columns = new ColumnIndexer(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<SheetChangedEventArgs> RowChanged;

        public event EventHandler<SheetChangedEventArgs> ColumnChanged;

        public event EventHandler<PictureSelectionChangedEventArgs> PictureSelectionChanged;

        public event EventHandler<ChartSelectionChangedEventArgs> ChartSelectionChanged;

        public event EventHandler<SurfaceChartSelectionChangedEventArgs> SurfaceChartSelectionChanged;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        public int RowCount
        {
            get { return _rowCount; }
            set { _rowCount = value; OnPropertyChanged("RowCount"); }
        }

        public int ColumnCount
        {
            get { return _columnCount; }
            set { _columnCount = value; OnPropertyChanged("ColumnCount"); }
        }

        public Workbook Workbook { get; internal set; }

        public bool Visible { get; set; } = true;

        public Cell this[int row, int column]
        {
            get { return Cells[row, column]; }
        }

        public StyleInfo DefaultStyle { get; set; }

        public PrintInfo PrintInfo { get; set; }

        public SheetSpanModel SpanModel
        {
            get { return _spanModel; }
        }

        public CellIndexer Cells { get; private set; }

        public RowIndexer Rows { get; private set; }

        public ColumnIndexer Columns { get; private set; }

        public int ActiveRowIndex { get; private set; }

        public int ActiveColumnIndex { get; private set; }

        public Cell ActiveCell
        {
            get { return ActiveRowIndex < 0 || ActiveColumnIndex < 0 ? null : Cells[ActiveRowIndex, ActiveColumnIndex]; }
        }

        public ReadOnlyCollection<CellRange> Selections
        {
            get { return _selections.AsReadOnly(); }
        }

        public ObservableCollection<Picture> Pictures
        {
            get { return _pictures; }
        }

        public SpreadCharts Charts
        {
            get { return _charts; }
        }

        public ObservableCollection<SpreadSurfaceChart> SurfaceCharts
        {
            get { return _surfaceCharts; }
        }

        public IEnumerable<FloatingObject> FloatingObjects
        {
            get { return _pictures.Cast<FloatingObject>().Concat(_charts).Concat(_surfaceCharts); }
        }

        public object GetValue(int row, int column)
        {
            CellEntry entry;
            return _entries.TryGetValue(Key(row, column), out entry) ? entry.Value : null;
        }

        public void SetValue(int row, int column, object value)
        {
            Entry(row, column, true).Value = value;
        }

        public object GetTag(int row, int column)
        {
            CellEntry entry;
            return _entries.TryGetValue(Key(row, column), out entry) ? entry.Tag : null;
        }

        public void SetTag(int row, int column, object tag)
        {
            Entry(row, column, true).Tag = tag;
        }

        public void SetActiveCell(int row, int column)
        {
            ActiveRowIndex = row;
            ActiveColumnIndex = column;
        }

        public void AddSelection(CellRange range)
        {
            _selections.Add(range);
        }

        public void SetSelection(CellRange range)
        {
            _selections.Clear();
            _selections.Add(range);
        }

        public void ClearSelections()
        {
            _selections.Clear();
        }

        public CellRange GetSpanCell(int row, int column)
        {
            return _spanModel.Find(row, column);
        }

        /// <summary>
        /// The area argument is ignored, so every span goes into the single model that GetSpanCell
        /// reads. The library keeps the spans of the row and column headers apart from those of the
        /// cells.
        /// </summary>
        public void AddSpanCell(CellRange range, SheetArea area)
        {
            _spanModel.Add(range);
        }

        public void AddSpanCell(int row, int column, int rowCount, int columnCount)
        {
            AddSpanCell(new CellRange(row, column, rowCount, columnCount), SheetArea.Cells);
        }

        public void RemoveSpanCell(int row, int column)
        {
            _spanModel.Remove(row, column);
        }

        /// <summary>A sheet holds no tables of its own here; a named table is never found.</summary>
        public SheetTable FindTable(string tableName)
        {
            return null;
        }

        /// <summary>The sheet is shown in a single viewport.</summary>
        public ViewportInfo GetViewportInfo()
        {
            return new ViewportInfo();
        }

        /// <summary>
        /// rowOffset and columnOffset are not passed to the picture, so it keeps only its anchor
        /// cell. The library places the picture at those offsets inside the anchor cell.
        /// </summary>
        public Picture AddPicture(string name, Uri source, int row, double rowOffset, int column, double columnOffset, double width, double height)
        {
            var picture = new Picture(name, source, row, column, width, height);
            _pictures.Add(picture);
            return picture;
        }

        /// <summary>Inserts empty rows at row: later rows, their styles and spans move down.</summary>
        public void AddRows(int row, int count)
        {
            Shift(true, row, count);
            RowCount += count;
            OnRowChanged(SheetChangedEventAction.RowsInserted, row, count);
        }

        /// <summary>Inserts rows in an area; the cells and the row header share the sheet's rows, column header rows are not kept apart.</summary>
        public void AddRows(int row, int count, SheetArea area)
        {
            AddRows(row, count);
        }

        /// <summary>Removes rows at row: later rows, their styles and spans move up.</summary>
        public void RemoveRows(int row, int count)
        {
            Shift(true, row, -count);
            RowCount = Math.Max(0, RowCount - count);
            OnRowChanged(SheetChangedEventAction.RowsDeleted, row, count);
        }

        /// <summary>Removes columns at column: later columns, their styles and spans move left.</summary>
        public void RemoveColumns(int column, int count)
        {
            Shift(false, column, -count);
            ColumnCount = Math.Max(0, ColumnCount - count);
            var handler = ColumnChanged;
            if (handler != null)
            {
                handler(this, new SheetChangedEventArgs(SheetChangedEventAction.ColumnsDeleted, column, count));
            }
        }

        /// <summary>Clears the given parts of a block of cells.</summary>
        public void Clear(int row, int column, int rowCount, int columnCount, SheetArea area, StorageType type)
        {
            // The area argument is ignored, so only the cell area is ever cleared. The library
            // clears the area it is given, including the header areas.
            for (int r = row; r < row + rowCount; r++)
            {
                for (int c = column; c < column + columnCount; c++)
                {
                    var entry = Entry(r, c, false);
                    if (entry == null)
                    {
                        continue;
                    }

                    if ((type & StorageType.Data) != 0)
                    {
                        entry.Value = null;
                    }

                    if ((type & StorageType.Tag) != 0)
                    {
                        entry.Tag = null;
                    }

                    if ((type & StorageType.Style) != 0)
                    {
                        entry.Style = null;
                    }
                }
            }

            if ((type & StorageType.Span) != 0)
            {
                foreach (var span in _spanModel.ToList())
                {
                    if (span.Row >= row && span.Row < row + rowCount && span.Column >= column && span.Column < column + columnCount)
                    {
                        _spanModel.Remove(span.Row, span.Column);
                    }
                }
            }
        }

        /// <summary>Moves a block: the chosen parts are copied to the target and cleared where the source is not overwritten.</summary>
        public void MoveTo(int fromRow, int fromColumn, int toRow, int toColumn, int rowCount, int columnCount, CopyToOption option)
        {
            var source = new Worksheet();
            source._rowCount = RowCount;
            source._columnCount = ColumnCount;
            for (int r = 0; r < rowCount; r++)
            {
                for (int c = 0; c < columnCount; c++)
                {
                    var entry = Entry(fromRow + r, fromColumn + c, false);
                    if (entry != null)
                    {
                        source._entries[Key(r, c)] = new CellEntry { Value = entry.Value, Tag = entry.Tag, Style = entry.Style };
                    }
                }
            }

            foreach (var span in _spanModel.ToList())
            {
                if (span.Row >= fromRow && span.Row < fromRow + rowCount && span.Column >= fromColumn && span.Column < fromColumn + columnCount)
                {
                    source._spanModel.Add(new CellRange(span.Row - fromRow, span.Column - fromColumn, span.RowCount, span.ColumnCount));
                    if ((option & CopyToOption.Span) != 0)
                    {
                        _spanModel.Remove(span.Row, span.Column);
                    }
                }
            }

            var cleared = StorageType.Data;
            if ((option & CopyToOption.Style) != 0)
            {
                cleared |= StorageType.Style;
            }

            if ((option & CopyToOption.Tag) != 0)
            {
                cleared |= StorageType.Tag;
            }

            Clear(fromRow, fromColumn, rowCount, columnCount, SheetArea.Cells, cleared);
            for (int r = 0; r < rowCount; r++)
            {
                for (int c = 0; c < columnCount; c++)
                {
                    var entry = source.Entry(r, c, false);
                    var target = Entry(toRow + r, toColumn + c, entry != null);
                    if (target == null)
                    {
                        continue;
                    }

                    if ((option & CopyToOption.Value) != 0)
                    {
                        target.Value = entry == null ? null : entry.Value;
                    }

                    if ((option & CopyToOption.Tag) != 0)
                    {
                        target.Tag = entry == null ? null : entry.Tag;
                    }

                    if ((option & CopyToOption.Style) != 0)
                    {
                        target.Style = entry == null ? null : entry.Style;
                    }
                }
            }

            if ((option & CopyToOption.Span) != 0)
            {
                foreach (var span in source._spanModel)
                {
                    _spanModel.Add(new CellRange(span.Row + toRow, span.Column + toColumn, span.RowCount, span.ColumnCount));
                }
            }
        }

        /// <summary>Inserts empty columns at column: later columns, their styles and spans move right.</summary>
        public void AddColumns(int column, int count)
        {
            Shift(false, column, count);
            ColumnCount += count;
            var handler = ColumnChanged;
            if (handler != null)
            {
                handler(this, new SheetChangedEventArgs(SheetChangedEventAction.ColumnsInserted, column, count));
            }
        }

        /// <summary>
        /// Copies a block onto another; -1 as a row or column with -1 as its count means whole columns or whole rows.
        /// The option says which parts go: value, tag, style and spans (no formulas are kept here, so Formula carries nothing).
        /// </summary>
        public void CopyTo(int fromRow, int fromColumn, int toRow, int toColumn, int rowCount, int columnCount, CopyToOption option)
        {
            bool wholeColumns = fromRow < 0;
            bool wholeRows = fromColumn < 0;
            int rows = wholeColumns ? RowCount : rowCount;
            int columns = wholeRows ? ColumnCount : columnCount;
            int sourceRow = wholeColumns ? 0 : fromRow;
            int sourceColumn = wholeRows ? 0 : fromColumn;
            int targetRow = wholeColumns ? 0 : toRow;
            int targetColumn = wholeRows ? 0 : toColumn;

            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < columns; c++)
                {
                    CellEntry source;
                    _entries.TryGetValue(Key(sourceRow + r, sourceColumn + c), out source);
                    if (source == null && !_entries.ContainsKey(Key(targetRow + r, targetColumn + c)))
                    {
                        continue;
                    }

                    var target = Entry(targetRow + r, targetColumn + c, true);
                    if ((option & CopyToOption.Value) != 0)
                    {
                        target.Value = source == null ? null : source.Value;
                    }

                    if ((option & CopyToOption.Tag) != 0)
                    {
                        target.Tag = source == null ? null : source.Tag;
                    }

                    if ((option & CopyToOption.Style) != 0)
                    {
                        target.Style = source == null || source.Style == null ? null : source.Style.Clone();
                    }
                }
            }

            if ((option & CopyToOption.Style) != 0)
            {
                if (wholeRows)
                {
                    for (int r = 0; r < rows; r++)
                    {
                        CopyLineStyle(_rowStyles, sourceRow + r, targetRow + r);
                    }
                }

                if (wholeColumns)
                {
                    for (int c = 0; c < columns; c++)
                    {
                        CopyLineStyle(_columnStyles, sourceColumn + c, targetColumn + c);
                    }
                }
            }

            if ((option & CopyToOption.Span) != 0)
            {
                foreach (var span in _spanModel.ToList())
                {
                    bool inside = (wholeColumns || (span.Row >= sourceRow && span.Row + span.RowCount <= sourceRow + rows))
                        && (wholeRows || (span.Column >= sourceColumn && span.Column + span.ColumnCount <= sourceColumn + columns));
                    if (inside)
                    {
                        _spanModel.Add(new CellRange(
                            span.Row - sourceRow + targetRow, span.Column - sourceColumn + targetColumn, span.RowCount, span.ColumnCount));
                    }
                }
            }
        }

        internal StyleInfo CellStyle(int row, int column, bool create)
        {
            var entry = Entry(row, column, create);
            if (entry == null)
            {
                return null;
            }

            if (entry.Style == null && create)
            {
                entry.Style = new StyleInfo();
            }

            return entry.Style;
        }

        internal StyleInfo RowStyle(int row, bool create)
        {
            return LineStyle(_rowStyles, row, create);
        }

        internal StyleInfo ColumnStyle(int column, bool create)
        {
            return LineStyle(_columnStyles, column, create);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void OnRowChanged(SheetChangedEventAction action, int row, int count)
        {
            var handler = RowChanged;
            if (handler != null)
            {
                handler(this, new SheetChangedEventArgs(action, row, count));
            }
        }

        private static StyleInfo LineStyle(Dictionary<int, StyleInfo> styles, int index, bool create)
        {
            StyleInfo style;
            if (!styles.TryGetValue(index, out style) && create)
            {
                style = new StyleInfo();
                styles[index] = style;
            }

            return style;
        }

        private static void CopyLineStyle(Dictionary<int, StyleInfo> styles, int from, int to)
        {
            StyleInfo style;
            if (styles.TryGetValue(from, out style))
            {
                styles[to] = style.Clone();
            }
            else
            {
                styles.Remove(to);
            }
        }

        private static long Key(int row, int column)
        {
            return ((long)row << 32) | (uint)column;
        }

        private CellEntry Entry(int row, int column, bool create)
        {
            CellEntry entry;
            if (!_entries.TryGetValue(Key(row, column), out entry) && create)
            {
                entry = new CellEntry();
                _entries[Key(row, column)] = entry;
            }

            return entry;
        }

        /// <summary>Moves everything at or after start by delta rows (or columns); what a removal covers is dropped.</summary>
        private void Shift(bool rows, int start, int delta)
        {
            var moved = new Dictionary<long, CellEntry>();
            foreach (var pair in _entries)
            {
                int row = (int)(pair.Key >> 32);
                int column = (int)(uint)pair.Key;
                int index = rows ? row : column;
                if (index >= start)
                {
                    if (delta < 0 && index < start - delta)
                    {
                        continue;
                    }

                    index += delta;
                }

                moved[rows ? Key(index, column) : Key(row, index)] = pair.Value;
            }

            _entries.Clear();
            foreach (var pair in moved)
            {
                _entries[pair.Key] = pair.Value;
            }

            var lineStyles = rows ? _rowStyles : _columnStyles;
            var shiftedStyles = new Dictionary<int, StyleInfo>();
            foreach (var pair in lineStyles)
            {
                if (pair.Key < start)
                {
                    shiftedStyles[pair.Key] = pair.Value;
                }
                else if (delta > 0 || pair.Key >= start - delta)
                {
                    shiftedStyles[pair.Key + delta] = pair.Value;
                }
            }

            lineStyles.Clear();
            foreach (var pair in shiftedStyles)
            {
                lineStyles[pair.Key] = pair.Value;
            }

            _spanModel.Shift(rows, start, delta);
        }

        private sealed class CellEntry
        {
            public object Value;
            public object Tag;
            public StyleInfo Style;
        }

        public sealed class CellIndexer
        {
            private readonly Worksheet _sheet;

            internal CellIndexer(Worksheet sheet)
            {
                _sheet = sheet;
            }

            public Cell this[int row, int column]
            {
                get { return new Cell(_sheet, row, column); }
            }
        }

        public sealed class RowIndexer
        {
            private readonly Worksheet _sheet;

            internal RowIndexer(Worksheet sheet)
            {
                _sheet = sheet;
            }

            public Row this[int index]
            {
                get { return new Row(_sheet, index); }
            }
        }

        public sealed class ColumnIndexer
        {
            private readonly Worksheet _sheet;

            internal ColumnIndexer(Worksheet sheet)
            {
                _sheet = sheet;
            }

            public Column this[int index]
            {
                get { return new Column(_sheet, index); }
            }
        }
    }
}
