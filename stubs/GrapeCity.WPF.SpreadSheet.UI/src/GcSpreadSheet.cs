// Stand-in for GrapeCity.Windows.SpreadSheet.UI.GcSpreadSheet: the sheets, custom names and events of the spread control; it draws, prints and reads or writes files not at all.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using GrapeCity.Windows.SpreadSheet.Data;

namespace GrapeCity.Windows.SpreadSheet.UI
{
    public enum ExcelFileFormat
    {
        XLS,
        XLSX,
        Biff8
    }

    public class WorksheetCollection : ObservableCollection<Worksheet>
    {
    }

    public class GcSpreadSheet : Control
    {
        private readonly WorksheetCollection _sheets = new WorksheetCollection();
        private readonly Dictionary<string, NameInfo> _customNames = new Dictionary<string, NameInfo>(StringComparer.OrdinalIgnoreCase);
        private int _activeSheetIndex;

        public GcSpreadSheet()
        {
            Workbook = new Workbook();
            View = new SheetView(this);
            _sheets.CollectionChanged += (s, e) =>
            {
                foreach (var sheet in _sheets)
                {
                    sheet.Workbook = Workbook;
                }
            };
            _sheets.Add(new Worksheet("Sheet1"));
            ShowGridLine = true;
            TabStripVisibility = Visibility.Visible;
        }

        public event EventHandler ActiveSheetChanged;

        public event EventHandler<SelectionChangingEventArgs> SelectionChanging;

        public event EventHandler<EventArgs> SelectionChanged;

        public event EventHandler<DragDropBlockCompletedEventArgs> DragDropBlockCompleted;

        public event EventHandler<DragFillBlockCompletedEventArgs> DragFillBlockCompleted;

        public WorksheetCollection Sheets
        {
            get { return _sheets; }
        }

        public int SheetCount
        {
            get { return _sheets.Count; }
        }

        public int ActiveSheetIndex
        {
            get { return _activeSheetIndex; }
            set
            {
                if (_activeSheetIndex != value)
                {
                    _activeSheetIndex = value;
                    var handler = ActiveSheetChanged;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        public Worksheet ActiveSheet
        {
            get { return _activeSheetIndex >= 0 && _activeSheetIndex < _sheets.Count ? _sheets[_activeSheetIndex] : null; }
        }

        public Workbook Workbook { get; private set; }

        public StyleInfoCollection NamedStyles
        {
            get { return Workbook.NamedStyles; }
            set { Workbook.NamedStyles = value; }
        }

        public SheetView View { get; private set; }

        public bool ShowGridLine { get; set; }

        public Visibility TabStripVisibility
        {
            get { return View.TabStripVisibility; }
            set { View.TabStripVisibility = value; }
        }

        public NameInfo GetCustomName(string name)
        {
            NameInfo info;
            return name != null && _customNames.TryGetValue(name, out info) ? info : null;
        }

        public void ClearCustomNames()
        {
            _customNames.Clear();
        }

        /// <summary>The whole sheet is one viewport here, so its bounds are the sheet's.</summary>
        public int GetViewportTopRow(int rowViewportIndex)
        {
            return 0;
        }

        public int GetViewportBottomRow(int rowViewportIndex)
        {
            return ActiveSheet == null ? -1 : ActiveSheet.RowCount - 1;
        }

        public int GetViewportLeftColumn(int columnViewportIndex)
        {
            return 0;
        }

        public int GetViewportRightColumn(int columnViewportIndex)
        {
            return ActiveSheet == null ? -1 : ActiveSheet.ColumnCount - 1;
        }

        public void InvalidateSheet()
        {
            InvalidateVisual();
        }

        public void InvalidateRange(int row, int column, int rowCount, int columnCount)
        {
            InvalidateVisual();
        }

        public void InvalidateFloatingObjects(params FloatingObject[] floatingObjects)
        {
            InvalidateVisual();
        }

        public void InvalidateFloatingObjects()
        {
            InvalidateVisual();
        }

        public void OpenXml(Stream stream)
        {
            throw NoFileFormats();
        }

        public void OpenXml(string fileName)
        {
            throw NoFileFormats();
        }

        public void SaveExcel(Stream stream, ExcelFileFormat format)
        {
            throw NoFileFormats();
        }

        public void SaveXml(Stream stream)
        {
            throw NoFileFormats();
        }

        public void Print()
        {
            throw new NotSupportedException("Printing is not part of the spread sheet stand-in.");
        }

        public void PrintPreview()
        {
            throw new NotSupportedException("Print preview is not part of the spread sheet stand-in.");
        }

        private static NotSupportedException NoFileFormats()
        {
            return new NotSupportedException("Reading and writing spread sheet files is not part of the spread sheet stand-in.");
        }
    }

    /// <summary>The drawing side of a spread: tab strip and undo history.</summary>
    public class SheetView
    {
        internal SheetView(GcSpreadSheet spread)
        {
            Spread = spread;
            UndoManager = new UndoManager();
            TabStripVisibility = Visibility.Visible;
        }

        internal GcSpreadSheet Spread { get; private set; }

        public Visibility TabStripVisibility { get; set; }

        public UndoManager UndoManager { get; private set; }

        /// <summary>Ends in-cell editing; no cell editor is ever open here, so there is nothing to end.</summary>
        public void StopCellEditing(bool cancel)
        {
        }
    }

    public class PrintPreviewControl : Control
    {
        public void PrintPreview(GcSpreadSheet spread)
        {
            throw new NotSupportedException("Print preview is not part of the spread sheet stand-in.");
        }
    }
}
