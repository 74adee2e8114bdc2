// Stand-in for GrapeCity.Windows.SpreadSheet.UI.GcSpreadSheet: the sheets, custom names and events of the spread control.
// OpenXml/SaveXml read and write the stand-in's own plain XML form of the sheets (not the library's file format);
// it draws nothing, Print/PrintPreview are a device stand-in that returns at once, and Excel files are not written.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GrapeCity.CalcEngine.Expressions;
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

        /// <summary>
        /// The range arguments are ignored, and the whole control is invalidated instead. The
        /// library repaints only the given block of cells.
        /// </summary>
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

        /// <summary>Reads a sheet written by SaveXml (the stand-in's own XML form), replacing the sheets and names.</summary>
        public void OpenXml(Stream stream)
        {
            var book = XDocument.Load(stream).Root;
            _sheets.Clear();
            foreach (var sheet in book.Elements("Sheet"))
            {
                _sheets.Add(Worksheet.FromXml(sheet));
            }
            if (_sheets.Count == 0)
            {
                _sheets.Add(new Worksheet("Sheet1"));
            }
            _customNames.Clear();
            foreach (var name in book.Elements("Name"))
            {
                var sheetName = (string)name.Attribute("Sheet");
                var expression = name.Attribute("EndRow") == null
                    ? (CalcExpression)new CalcExternalCellExpression(sheetName, (int)name.Attribute("Row"), (int)name.Attribute("Column"))
                    : new CalcExternalRangeExpression(sheetName, (int)name.Attribute("Row"), (int)name.Attribute("Column"),
                        (int)name.Attribute("EndRow"), (int)name.Attribute("EndColumn"));
                _customNames[(string)name.Attribute("Name")] = new NameInfo((string)name.Attribute("Name"), expression);
            }
            var active = (int?)book.Attribute("ActiveSheet") ?? 0;
            _activeSheetIndex = -1;
            ActiveSheetIndex = active < _sheets.Count ? active : 0;
        }

        public void OpenXml(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                OpenXml(stream);
            }
        }

        /// <summary>
        /// The format argument is ignored, and this always throws NotSupportedException. The
        /// library's control writes the workbook to the stream in the chosen Excel format.
        /// </summary>
        public void SaveExcel(Stream stream, ExcelFileFormat format)
        {
            throw NoFileFormats();
        }

        /// <summary>Writes the sheets (size, cell values and tags, merged cells) and the cell names as plain XML.</summary>
        public void SaveXml(Stream stream)
        {
            var book = new XElement("Workbook", new XAttribute("ActiveSheet", _activeSheetIndex), _sheets.Select(s => s.ToXml()));
            foreach (var name in _customNames.Values)
            {
                var element = new XElement("Name", new XAttribute("Name", name.Name));
                var cell = name.Expression as CalcExternalCellExpression;
                var range = name.Expression as CalcExternalRangeExpression;
                if (cell != null)
                {
                    element.Add(new XAttribute("Sheet", cell.SheetName ?? string.Empty), new XAttribute("Row", cell.Row), new XAttribute("Column", cell.Column));
                }
                else if (range != null)
                {
                    element.Add(new XAttribute("Sheet", range.SheetName ?? string.Empty), new XAttribute("Row", range.StartRow), new XAttribute("Column", range.StartColumn),
                        new XAttribute("EndRow", range.EndRow), new XAttribute("EndColumn", range.EndColumn));
                }
                else
                {
                    continue;
                }
                book.Add(element);
            }
            new XDocument(book).Save(stream);
        }

        /// <summary>No printer here: printing the sheet ends at once.</summary>
        public void Print()
        {
        }

        /// <summary>No preview device here: the preview closes at once.</summary>
        public void PrintPreview()
        {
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
        /// <summary>No preview device here: nothing is shown.</summary>
        public void PrintPreview(GcSpreadSheet spread)
        {
        }
    }
}
