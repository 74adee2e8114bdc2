/*
 * Tracks what is selected in one GcSpreadSheet and its active worksheet, and republishes changes
 * as its own events. The spread's selection, drag-drop and drag-fill events, and the sheet's row,
 * column, count and floating-object events, all lead into RaiseSelectionChanged or
 * RaiseFloatingObjectSelectionChanged. Each of these first re-reads the sheet into
 * previous/current snapshot arrays, then raises SelectionChanged or FloatingObjectSelectionChanged
 * with both snapshots. A cell-selection refresh also discards the floating-object snapshots, so
 * the next floating-object refresh always reports. Public getters hand out list copies of the
 * snapshots, and helper methods turn cell ranges into SpreadObject wrappers for the sheet, its
 * rows, its columns or its cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Windows;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.UI;
namespace Quabevo.Module.CustomOutPut.Common
{
    public class DefaultSpreadSelectionService : ISpreadSelectionService
    {
        /// <summary>
        /// Read from the spread on every access rather than cached, so it names whichever sheet is
        /// active at that moment; it needs a spread to have been set first.
        /// </summary>
        public Worksheet _currentSheet { get { return _spread.ActiveSheet; } }
        private GcSpreadSheet _spread = null;


        /// <summary>
        /// Cell-selection snapshots: UpdateSelections moves the current array into the previous one
        /// before reading the sheet again, so together they hold the last two readings; both are
        /// null until the first reading.
        /// </summary>
        private CellRange[] _preSelections = null;
        private CellRange[] _currentSelections = null;
        /// <summary>
        /// Same previous/current pairing for selected charts, pictures and surface charts;
        /// UpdateSelections sets both to null whenever the cell selection is re-read.
        /// </summary>
        private FloatingObject[] _preSelctedFloatingObjects = null;
        private FloatingObject[] _currentSelectedFloatingObjects = null;
        /// <summary>
        /// Backing field for HasFloatingObjectSelected; change it only through the property so that
        /// HasFloatingObjectSelectedChanged is raised.
        /// </summary>
        private bool _hasFloatingObjectSelected = false;



        /// <summary>
        /// Leaves the service without a spread; SetgcSpread must be called before any member that
        /// reads the sheet.
        /// </summary>
        public DefaultSpreadSelectionService()
        {
        }

        public DefaultSpreadSelectionService(GcSpreadSheet gcSpread)
        {
            // 初始化
            OnCurrentSpreadChanged(gcSpread);
            // Must follow OnCurrentSpreadChanged, because the sheet it hooks is read through
            // _spread.
            OnCurrentSheetChanged(gcSpread);
        }

        public void SetgcSpread(GcSpreadSheet gcSpread)
        {
            // 初始化
            OnCurrentSpreadChanged(gcSpread);
            // Calling this again with the same spread leaves one subscription per event, because
            // every handler is removed before it is added.
            OnCurrentSheetChanged(gcSpread);

        }


        /// <summary>
        /// Detaches every handler from the previous spread and from that spread's active sheet,
        /// then attaches the four spread-level handlers to the new spread; a null argument is
        /// ignored and the old spread stays hooked. The sheet-level handlers are attached
        /// afterwards by OnCurrentSheetChanged.
        /// </summary>
        private void OnCurrentSpreadChanged(GcSpreadSheet item)
        {
            if (item != null)
            {
                if (_spread != null)
                {

                    _spread.SelectionChanging -= new EventHandler<SelectionChangingEventArgs>(_spread_SelectionChanging);
                    _spread.SelectionChanged -= new EventHandler<EventArgs>(CurrenSpread_SelectionChanged);
                    _spread.DragDropBlockCompleted -= new EventHandler<DragDropBlockCompletedEventArgs>(_spread_DragDropBlockCompleted);
                    _spread.DragFillBlockCompleted -= new EventHandler<DragFillBlockCompletedEventArgs>(_spread_DragFillBlockCompleted);

                    // The old sheet is unhooked here because, once _spread is replaced,
                    // _currentSheet points at the new spread's sheet and can no longer reach it.
                    Worksheet oldSheet = _spread.ActiveSheet;
                    if (oldSheet != null)
                    {
                        oldSheet.PropertyChanged -= new PropertyChangedEventHandler(OnCurrentSheetPropertyChanged);
                        oldSheet.RowChanged -= new EventHandler<SheetChangedEventArgs>(OnCurrentSheetRowChanged);
                        oldSheet.ColumnChanged -= new EventHandler<SheetChangedEventArgs>(OnCurrentSheetColumnChanged);
                        oldSheet.ChartSelectionChanged -= new EventHandler<ChartSelectionChangedEventArgs>(_currentSheet_ChartSelectionChanged);
                        oldSheet.SurfaceChartSelectionChanged -= new EventHandler<SurfaceChartSelectionChangedEventArgs>(_currentSheet_SurfaceChartSelectionChanged);
                        oldSheet.PictureSelectionChanged -= new EventHandler<PictureSelectionChangedEventArgs>(_currentSheet_PictureSelectionChanged);
                        oldSheet.Pictures.CollectionChanged -= new NotifyCollectionChangedEventHandler(FloatingObjects_CollectionChanged);
                        oldSheet.Charts.CollectionChanged -= new NotifyCollectionChangedEventHandler(FloatingObjects_CollectionChanged);
                        oldSheet.SurfaceCharts.CollectionChanged -= new NotifyCollectionChangedEventHandler(FloatingObjects_CollectionChanged);
                    }

                }

                _spread = item as GcSpreadSheet;

                if (_spread != null)
                {
                    _spread.SelectionChanging += new EventHandler<SelectionChangingEventArgs>(_spread_SelectionChanging);
                    _spread.SelectionChanged += new EventHandler<EventArgs>(CurrenSpread_SelectionChanged);
                    _spread.DragDropBlockCompleted += new EventHandler<DragDropBlockCompletedEventArgs>(_spread_DragDropBlockCompleted);
                    _spread.DragFillBlockCompleted += new EventHandler<DragFillBlockCompletedEventArgs>(_spread_DragFillBlockCompleted);
                }
            }
        }

        /// <summary>
        /// Passes the spread's own args object through unchanged, with this service as sender, so
        /// subscribers see the same instance the spread raised.
        /// </summary>
        private void _spread_SelectionChanging(object sender, SelectionChangingEventArgs e)
        {
            if (SelectionChanging != null)
            {
                SelectionChanging(this, e);
            }
        }

        /// <summary>
        /// A drag-fill or drag-drop can change the selected block, so both handlers re-snapshot and
        /// report the selection.
        /// </summary>
        void _spread_DragFillBlockCompleted(object sender, DragFillBlockCompletedEventArgs e)
        {
            RaiseSelectionChanged();
        }

        void _spread_DragDropBlockCompleted(object sender, DragDropBlockCompletedEventArgs e)
        {
            RaiseSelectionChanged();
        }

        /// <summary>
        /// Hooks the current active sheet by first removing and then adding each handler on that
        /// same sheet, which keeps a single subscription even when called repeatedly. It then
        /// raises both change events. Because RaiseSelectionChanged nulls the floating-object
        /// snapshots, the floating-object event that follows always passes its raise check.
        /// </summary>
        private void OnCurrentSheetChanged(GcSpreadSheet item)
        {
            if (item != null)
            {
                if (_currentSheet != null)
                {
                    // SelectionChanged
                    _currentSheet.PropertyChanged -= new PropertyChangedEventHandler(OnCurrentSheetPropertyChanged);

                    _currentSheet.RowChanged -= new EventHandler<SheetChangedEventArgs>(OnCurrentSheetRowChanged);
                    _currentSheet.ColumnChanged -= new EventHandler<SheetChangedEventArgs>(OnCurrentSheetColumnChanged);


                    // Listen floating object selection
                    _currentSheet.ChartSelectionChanged -= new EventHandler<ChartSelectionChangedEventArgs>(_currentSheet_ChartSelectionChanged);
                    _currentSheet.SurfaceChartSelectionChanged -= new EventHandler<SurfaceChartSelectionChangedEventArgs>(_currentSheet_SurfaceChartSelectionChanged);
                    _currentSheet.PictureSelectionChanged -= new EventHandler<PictureSelectionChangedEventArgs>(_currentSheet_PictureSelectionChanged);
                    _currentSheet.Pictures.CollectionChanged -= new NotifyCollectionChangedEventHandler(FloatingObjects_CollectionChanged);
                    _currentSheet.Charts.CollectionChanged -= new NotifyCollectionChangedEventHandler(FloatingObjects_CollectionChanged);
                    _currentSheet.SurfaceCharts.CollectionChanged -= new NotifyCollectionChangedEventHandler(FloatingObjects_CollectionChanged);
                }

                if (_currentSheet != null)
                {
                    _currentSheet.PropertyChanged += new PropertyChangedEventHandler(OnCurrentSheetPropertyChanged);

                    _currentSheet.RowChanged += new EventHandler<SheetChangedEventArgs>(OnCurrentSheetRowChanged);
                    _currentSheet.ColumnChanged += new EventHandler<SheetChangedEventArgs>(OnCurrentSheetColumnChanged);

                    // Listen floating object selection
                    _currentSheet.ChartSelectionChanged += new EventHandler<ChartSelectionChangedEventArgs>(_currentSheet_ChartSelectionChanged);
                    _currentSheet.SurfaceChartSelectionChanged += new EventHandler<SurfaceChartSelectionChangedEventArgs>(_currentSheet_SurfaceChartSelectionChanged);
                    _currentSheet.PictureSelectionChanged += new EventHandler<PictureSelectionChangedEventArgs>(_currentSheet_PictureSelectionChanged);
                    _currentSheet.Pictures.CollectionChanged += new NotifyCollectionChangedEventHandler(FloatingObjects_CollectionChanged);
                    _currentSheet.Charts.CollectionChanged += new NotifyCollectionChangedEventHandler(FloatingObjects_CollectionChanged);
                    _currentSheet.SurfaceCharts.CollectionChanged += new NotifyCollectionChangedEventHandler(FloatingObjects_CollectionChanged);
                }

                RaiseSelectionChanged();
                RaiseFloatingObjectSelectionChanged();
            }
        }



        /// <summary>
        /// Adding or removing a chart, picture or surface chart can change the selected set, so the
        /// floating-object snapshot is refreshed.
        /// </summary>
        private void FloatingObjects_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaiseFloatingObjectSelectionChanged();
        }

        private void _currentSheet_PictureSelectionChanged(object sender, PictureSelectionChangedEventArgs e)
        {
            RaiseFloatingObjectSelectionChanged();
        }

        private void _currentSheet_SurfaceChartSelectionChanged(object sender, SurfaceChartSelectionChangedEventArgs e)
        {
            RaiseFloatingObjectSelectionChanged();
        }

        private void _currentSheet_ChartSelectionChanged(object sender, ChartSelectionChangedEventArgs e)
        {
            RaiseFloatingObjectSelectionChanged();
        }

        /// <summary>
        /// Only inserted or deleted columns matter here. The snapshot is refreshed, then every
        /// range is fitted to the new sheet size and written back to the sheet.
        /// </summary>
        private void OnCurrentSheetColumnChanged(object sender, SheetChangedEventArgs e)
        {
            if (e.Type == SheetChangedEventAction.ColumnsInserted || e.Type == SheetChangedEventAction.ColumnsDeleted)
            {
                UpdateSelections();
                AdjustSelections();
            }
        }

        /// <summary>
        /// Row counterpart of OnCurrentSheetColumnChanged, reacting only to inserts and deletes.
        /// </summary>
        private void OnCurrentSheetRowChanged(object sender, SheetChangedEventArgs e)
        {
            if (e.Type == SheetChangedEventAction.RowsInserted || e.Type == SheetChangedEventAction.RowsDeleted)
            {
                UpdateSelections();
                AdjustSelections();
            }
        }

        /// <summary>
        /// A changed RowCount or ColumnCount refits the existing snapshot without re-reading the
        /// sheet first; other property names are ignored.
        /// </summary>
        private void OnCurrentSheetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ColumnCount" || e.PropertyName == "RowCount")
            {
                AdjustSelections();
            }
        }

        private void CurrenSpread_SelectionChanged(object sender, EventArgs e)
        {
            RaiseSelectionChanged();
        }

        /// <summary>
        /// Passes each current range, together with the sheet's row and column counts, to
        /// SpreadUtility.ValidCellsCellRange, stores the results as the current snapshot and
        /// replaces the sheet's selections with them. With no snapshot the result is an empty array
        /// and the sheet ends up with no selections. No SelectionChanged is raised here, and
        /// _preSelections is left as it was.
        /// </summary>
        private void AdjustSelections()
        {
            List<CellRange> ranges = new List<CellRange>();
            if (_currentSelections != null)
            {
                foreach (CellRange cellRange in _currentSelections)
                {
                    CellRange cRange = SpreadUtility.ValidCellsCellRange(cellRange, _currentSheet.RowCount, _currentSheet.ColumnCount);
                    ranges.Add(cRange);
                }
            }
            _currentSelections = ranges.ToArray();
            _currentSheet.ClearSelections();
            foreach (CellRange cellRange in _currentSelections)
            {
                _currentSheet.AddSelection(cellRange);
            }

        }

        private GcSpreadSheet CurrenSpread
        {
            get
            {
                return _spread;

            }
        }

        #region 事件操作部分

        /// <summary>
        /// Each read returns a new list built from the snapshot, so callers can modify it without
        /// touching the service's array; the result is null before the first reading.
        /// </summary>
        public IList<CellRange> CurrentSelections
        {
            get
            {
                if (_currentSelections != null)
                {
                    return new List<CellRange>(_currentSelections);
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Same copy-on-read rule, for the previous cell snapshot.
        /// </summary>
        public IList<CellRange> PreSelections
        {
            get
            {
                if (_preSelections != null)
                {
                    return new List<CellRange>(_preSelections);
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Copy-on-read view of the current floating-object snapshot; null after any cell-selection
        /// refresh until floating objects are re-read.
        /// </summary>
        public IList<FloatingObject> CurrentSelectedFloatingObjects
        {
            get
            {
                if (_currentSelectedFloatingObjects != null)
                {
                    return new List<FloatingObject>(_currentSelectedFloatingObjects);
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Copy-on-read view of the previous floating-object snapshot.
        /// </summary>
        public IList<FloatingObject> PreSelectedFloatingObjects
        {
            get
            {
                if (_preSelctedFloatingObjects != null)
                {
                    return new List<FloatingObject>(_preSelctedFloatingObjects);
                }
                else
                    return null;
            }
        }

        public bool HasFloatingObjectSelected
        {
            get
            {
                return _hasFloatingObjectSelected;
            }
            // Raises HasFloatingObjectSelectedChanged only when the value actually flips; for
            // example, assigning false while it is already false raises nothing.
            private set
            {
                if (value != this.HasFloatingObjectSelected)
                {
                    _hasFloatingObjectSelected = value;
                    RaiseHasFloatingObjectSelectedChanged();
                }
            }
        }

        /// <summary>
        /// Compares every pair of current ranges once, because the inner loop starts after the
        /// outer index, and returns true at the first overlap. Example: (row 0, col 0, 2x2) and
        /// (row 1, col 1, 1x1) share cell (1,1), giving true. An empty list or a single range gives
        /// false. Each CurrentSelections access builds a fresh list copy.
        /// </summary>
        public Boolean SelectionIsCrossed
        {
            get
            {
                Worksheet activeSheet = CurrenSpread.ActiveSheet;
                int rowCount = activeSheet.RowCount;
                int columnCount = activeSheet.ColumnCount;



                for (int index = 0; index < CurrentSelections.Count; index++)
                {
                    CellRange outRange = CurrentSelections[index];

                    for (int innerIndex = index + 1; innerIndex < CurrentSelections.Count; innerIndex++)
                    {
                        CellRange inRange = CurrentSelections[innerIndex];
                        if (outRange.Intersects(inRange.Row, inRange.Column,
                            inRange.RowCount, inRange.ColumnCount))
                        {
                            return true;
                        }
                    }
                }
                return false;


            }
        }
        /// <summary>
        /// Copies the current snapshot and expands it through GetSelectionObjects; returns null
        /// when no snapshot exists.
        /// </summary>
        public IList<SpreadObject> GetCurrentSelectionObjects()
        {
            if (_currentSelections != null)
            {
                return GetSelectionObjects(new List<CellRange>(_currentSelections));
            }
            else
                return null;
        }

        private void ValidateSelection(CellRange[] cellRanges)
        {
        }

        /// <summary>
        /// Counterpart of GetCurrentSelectionObjects for the previous snapshot.
        /// </summary>
        public IList<SpreadObject> GetPreSelectionObjects()
        {
            if (_preSelections != null)
            {
                return GetSelectionObjects(new List<CellRange>(_preSelections));
            }
            else
                return null;
        }

        /// <summary>
        /// Records the current snapshot as previous, clears the sheet and reports.
        /// RaiseSelectionChanged moves the same old array into _preSelections again, so afterwards
        /// the previous snapshot is the pre-clear selection and the current one is whatever the
        /// cleared sheet reports.
        /// </summary>
        public void ClearSelections()
        {
            if (_currentSheet != null)
            {
                _preSelections = _currentSelections;
                _currentSheet.ClearSelections();
                RaiseSelectionChanged();
            }
        }

        /// <summary>
        /// Adds to the sheet's existing selections rather than replacing them, then re-snapshots
        /// and raises SelectionChanged.
        /// </summary>
        public void AddSelection(CellRange range)
        {
            if (_currentSheet != null)
            {
                _currentSheet.AddSelection(range);
                RaiseSelectionChanged();
            }
        }

        public void SetSelection(CellRange selection)
        {
            if (_currentSheet != null)
            {
                // The active cell moves to the range's Row and Column before the selection is
                // replaced, so GetPrimarySelectionRange and GetPrimarySelectionObject build their
                // lookup cell from that corner.
                _currentSheet.SetActiveCell(selection.Row, selection.Column);
                _currentSheet.SetSelection(selection);
                RaiseSelectionChanged();
            }
        }

        /// <summary>
        /// Builds a 1x1 range at the active cell and returns the first current range containing it,
        /// or null. Example: active cell row 3, column 2, with ranges (0,0,2,2) and (2,1,4,4). The
        /// first spans only rows 0-1; the second spans rows 2-5 and columns 1-4, so the second is
        /// returned.
        /// </summary>
        public CellRange GetPrimarySelectionRange()
        {
            if (CurrenSpread.ActiveSheet.ActiveCell == null)
            {
                return null;
            }

            int col = CurrenSpread.ActiveSheet.ActiveColumnIndex;
            int row = CurrenSpread.ActiveSheet.ActiveRowIndex;

            CellRange cell = new CellRange(row, col, 1, 1);

            foreach (CellRange selection in CurrentSelections)
            {
                if (selection.Contains(cell))
                {
                    return selection;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the first current range holding the active cell, as GetPrimarySelectionRange does,
        /// and wraps what that range stands for: the sheet, the active cell's row, its column, or
        /// the cell itself. When no range holds the active cell it still returns the active cell.
        /// It returns null only when there is no spread, sheet or active cell.
        /// </summary>
        public SpreadObject GetPrimarySelectionObject()
        {
            if (CurrenSpread == null || CurrenSpread.ActiveSheet == null || CurrenSpread.ActiveSheet.ActiveCell == null)
            {
                return null;
            }

            int col = CurrenSpread.ActiveSheet.ActiveColumnIndex;
            int row = CurrenSpread.ActiveSheet.ActiveRowIndex;

            CellRange cell = new CellRange(row, col, 1, 1);

            foreach (CellRange selection in CurrentSelections)
            {
                if (selection.Contains(cell))
                {
                    // Checked in this order, so a range that passes IsSheetRange is never treated
                    // as a row or column range.
                    if (SpreadUtility.IsSheetRange(selection))
                    {
                        return new SpreadObject(CurrenSpread.ActiveSheet);
                    }
                    else if (SpreadUtility.IsRowRange(selection))
                    {
                        return new SpreadObject(CurrenSpread.ActiveSheet.Rows[row]);
                    }
                    else if (SpreadUtility.IsColumnRange(selection))
                    {
                        return new SpreadObject(CurrenSpread.ActiveSheet.Columns[col]);
                    }
                    else
                        return new SpreadObject(CurrenSpread.ActiveSheet.ActiveCell);
                }
            }
            return new SpreadObject(CurrenSpread.ActiveSheet.ActiveCell);
        }

        public Worksheet Source
        {
            get
            {
                return _currentSheet;
            }
        }

        /// <summary>
        /// Raised after each snapshot refresh, carrying the previous and current cell-selection
        /// arrays themselves rather than copies.
        /// </summary>
        public event EventHandler<DesignerSelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// 当前选中的浮动对象发生改变将会引发的事件
        /// </summary>
        public event EventHandler<DesignerFloatingObjectSelectionChangedEventArgs> FloatingObjectSelectionChanged;

        /// <summary>
        /// Raised by the HasFloatingObjectSelected setter whenever the flag flips.
        /// </summary>
        public event EventHandler HasFloatingObjectSelectedChanged;

        #endregion

        #region 类内方法
        // 获取选择对象的列表
        public IList<SpreadObject> GetSelectionObjects(IList<CellRange> selections)
        {
            // A whole-sheet selection short-circuits to a single sheet object. Otherwise rows,
            // then columns, then cells are appended. Each group comes from a HashSet, so an index
            // or cell appears once within its own group, in the set's enumeration order.
            List<SpreadObject> spreadObjects = new List<SpreadObject>();
            if (SpreadUtility.IsSheetSelected(selections))
            {
                spreadObjects.Add(new SpreadObject(CurrenSpread.ActiveSheet));
                return spreadObjects;
            }

            if (SpreadUtility.HasSelectedRows(selections))
            {

                HashSet<int> selectedRows = SpreadUtility.GetSelectedRows(CurrenSpread.ActiveSheet, selections);
                foreach (int rowIndex in selectedRows)
                {
                   
                    spreadObjects.Add(new SpreadObject(CurrenSpread.ActiveSheet.Rows[rowIndex]));
                }
            }

            if (SpreadUtility.HasSelectedColumns(selections))
            {
                

                HashSet<int> selectedColumns = SpreadUtility.GetSelectedColumns(CurrenSpread.ActiveSheet, selections);
                foreach (int colIndex in selectedColumns)
                {
                   
                    spreadObjects.Add(new SpreadObject(CurrenSpread.ActiveSheet.Columns[colIndex]));
                }
            }

            // Cells are collected whether or not rows or columns were added above.
            HashSet<Point> selectedCells = SpreadUtility.GetSelectedCells(CurrenSpread.ActiveSheet, selections);
            foreach (Point p in selectedCells)
            {
                // p.X goes in as the first indexer argument and p.Y as the second, both cast from
                // double to int.
                spreadObjects.Add(new SpreadObject(CurrenSpread.ActiveSheet[(int)p.X, (int)p.Y]));
            }

            return spreadObjects;
        }

        
        // 选择发生改变引发的事件
        public void RaiseSelectionChanged()
        {
            // Snapshots are refreshed before the event so handlers receive the new state. This
            // also resets the floating-object snapshots and can raise
            // HasFloatingObjectSelectedChanged first.
            UpdateSelections();
            if (SelectionChanged != null)
            {
                SelectionChanged(this, new DesignerSelectionChangedEventArgs(_preSelections, _currentSelections));
            }
        }

        // 浮动对象发生改变引发的事件
        private void RaiseFloatingObjectSelectionChanged()
        {
            // Refreshes first, then raises only when ShouldRaiseFloatingObjectSelectionChanged
            // allows it.
            UpdateFloatingObjectSelections();
            if (ShouldRaiseFloatingObjectSelectionChanged() && FloatingObjectSelectionChanged != null)
            {
                FloatingObjectSelectionChanged(this, new DesignerFloatingObjectSelectionChangedEventArgs(_preSelctedFloatingObjects, _currentSelectedFloatingObjects));
            }
        }

        private void RaiseHasFloatingObjectSelectedChanged()
        {
            if (HasFloatingObjectSelectedChanged != null)
            {
                HasFloatingObjectSelectedChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// True when either snapshot is null or the two arrays differ in length. Two equal-length
        /// arrays give false even if their members differ, for example one selected chart followed
        /// by one selected picture.
        /// </summary>
        private bool ShouldRaiseFloatingObjectSelectionChanged()
        {
            return (_preSelctedFloatingObjects != null && _currentSelectedFloatingObjects != null && _preSelctedFloatingObjects.Length != _currentSelectedFloatingObjects.Length) ||
                    (_preSelctedFloatingObjects == null || _currentSelectedFloatingObjects == null);
        }

        // 修改当前activeCells的信息
        private void UpdateSelections()
        {
            // The old current array becomes the previous one as is; no copy is made.
            _preSelections = _currentSelections;

            if (_currentSheet != null && _currentSheet.Selections != null)
            {
                _currentSelections = _currentSheet.Selections.ToArray();
            }
            else
            {
                _currentSelections = null;
            }

            // Every cell-selection refresh drops both floating-object snapshots and clears the
            // flag, so the next floating-object refresh sees a null previous snapshot.
            _preSelctedFloatingObjects = null;
            _currentSelectedFloatingObjects = null;
            HasFloatingObjectSelected = false;
        }

        // 修改当前浮动对象信息
        private void UpdateFloatingObjectSelections()
        {
            // Shifts current to previous, then reads the sheet again; the flag then follows
            // whether the new array is non-empty.
            _preSelctedFloatingObjects = _currentSelectedFloatingObjects;

            if (_currentSheet != null)
            {
                _currentSelectedFloatingObjects = GetSelectedFloatingObjects().ToArray();
            }
            else
            {
                _currentSelectedFloatingObjects = null;
            }

            if (_currentSelectedFloatingObjects != null && _currentSelectedFloatingObjects.Length > 0)
            {
                HasFloatingObjectSelected = true;
            }
            else
            {
                HasFloatingObjectSelected = false;
            }
        }

        // 获取当前选择的浮动对象
        private FloatingObject[] GetSelectedFloatingObjects()
        {
            // Scans charts, then pictures, then surface charts, keeping those whose IsSelected is
            // true. The array lists them in that order and is empty, not null, when nothing is
            // selected.
            List<FloatingObject> selectedFloatingObjects = new List<FloatingObject>();

            foreach (SpreadChart chart in _currentSheet.Charts)
            {
                if (chart.IsSelected)
                {
                    selectedFloatingObjects.Add(chart);
                }
            }

            foreach (Picture picture in _currentSheet.Pictures)
            {
                if (picture.IsSelected)
                {
                    selectedFloatingObjects.Add(picture);
                }
            }

            foreach (SpreadSurfaceChart surfaceChar in _currentSheet.SurfaceCharts)
            {
                if (surfaceChar.IsSelected)
                {
                    selectedFloatingObjects.Add(surfaceChar);
                }
            }

            return selectedFloatingObjects.ToArray();
        }

        /// <summary>
        /// Forwarded from the spread's SelectionChanging event, carrying the spread's own args.
        /// </summary>
        public event EventHandler<GrapeCity.Windows.SpreadSheet.UI.SelectionChangingEventArgs> SelectionChanging;

        #endregion

        
    }
}
