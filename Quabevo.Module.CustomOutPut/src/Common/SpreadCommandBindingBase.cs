/*
 * Base class for the spreadsheet command bindings. It wires the CanExecute and Executed events to
 * two virtual methods that subclasses override. It gives subclasses the spread control, the
 * selection and property inspector services taken from EditingContext.Instance at construction,
 * and helpers for the current selection and sheet. Exceptions from a subclass are caught in the
 * two event handlers: a failing CanCommandExecute disables the command, and a failing
 * CommandExecuted is discarded. Bindings built without a spread read the spread and sheet through
 * the editing context's current items on each access.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.UI;
using System.Linq;

namespace Quabevo.Module.CustomOutPut.Common
{
    internal abstract class SpreadCommandBindingBase : CommandBinding
    {
        /// <summary>
        /// Set only by the constructor that takes a spread; it stays null with the parameterless
        /// one.
        /// </summary>
        protected GcSpreadSheet _gcSpreadp;
        /// <summary>
        /// Looked up once per binding. The as casts leave these fields null if a service is missing
        /// or of another type.
        /// </summary>
        private ISpreadSelectionService _selectionService = null;
        private IPropertyInspectorService _propertyGridService = null;
        
        /// <summary>
        /// The handlers are attached here, so every instance reaches its overrides through
        /// OnCanExecute and OnExecuted.
        /// </summary>
        public SpreadCommandBindingBase()
        {
              _selectionService = EditingContext.Instance.Services.GetService(typeof (ISpreadSelectionService)) as ISpreadSelectionService;
              _propertyGridService = EditingContext.Instance.Services.GetService(typeof(IPropertyInspectorService)) as IPropertyInspectorService;
         
            CanExecute += OnCanExecute;
            Executed += OnExecuted;
        }

        public SpreadCommandBindingBase(GcSpreadSheet gcSpread)
        {
            _gcSpreadp = gcSpread;
            _selectionService = EditingContext.Instance.Services.GetService(typeof(ISpreadSelectionService)) as ISpreadSelectionService;
            _propertyGridService = EditingContext.Instance.Services.GetService(typeof(IPropertyInspectorService)) as IPropertyInspectorService;

            CanExecute += OnCanExecute;
            Executed += OnExecuted;
        }
        /// <summary>
        /// 得到当前SpreadSheet
        /// </summary>
        protected GcSpreadSheet CurrentSpread
        {
            get
            {
                var sp = this.CurrentSpreadItem;
                if (sp != null)
                {
                    return sp.Spread;
                }
                return null;
            }
        }

        /// <summary>
        /// 得到当前Worksheet
        /// </summary>
        protected Worksheet CurrentSheet
        {
            get
            {
                var sp = this.CurrentSheetItem;
                if (sp != null)
                {
                    return sp.Sheet;
                }
                return null;
            }
        }

        /// <summary>
        /// Filters the selected floating objects down to charts. It returns an empty list, never
        /// null, when the service or its selection is missing.
        /// </summary>
        protected IList<SpreadChartBase> SelectedCharts
        {       
            get
            {
                var charts = new List<SpreadChartBase>();

                if (SelectionService != null)
                {
                    if (SelectionService.CurrentSelectedFloatingObjects != null)
                        foreach (FloatingObject fo in SelectionService.CurrentSelectedFloatingObjects)
                        {
                            if (fo is SpreadChartBase)
                            {
                                charts.Add(fo as SpreadChartBase);
                            }
                        }
                }
                return charts;
            }
        }

        /// <summary>
        /// Same filter as SelectedCharts, but for pictures.
        /// </summary>
        protected IList<Picture> SelectedPictures
        {
            get
            {
                var pictures = new List<Picture>();

                if (SelectionService != null)
                {
                    if (SelectionService.CurrentSelectedFloatingObjects != null)
                    foreach (FloatingObject fo in SelectionService.CurrentSelectedFloatingObjects)
                    {
                        if (fo is Picture)
                        {
                            pictures.Add(fo as Picture);
                        }
                    }
                }
                return pictures;
            }
        }

        /// <summary>
        /// Unlike the two lists above, this returns null when there is no selection service.
        /// </summary>
        protected IList<FloatingObject> SelectedFloatingObjects
        {
            get
            {
                if (SelectionService != null)
                {
                    return SelectionService.CurrentSelectedFloatingObjects;
                }
                return null;
            }
        }

        /// <summary>
        /// Throws instead of returning null when no current sheet is registered.
        /// </summary>
        protected SpreadCharts CurrentCharts
        {
            get
            {
                if (this.CurrentSheet == null)
                {
                    throw new NullReferenceException("Current sheet is null.");
                }

                return this.CurrentSheet.Charts;
            }
        }

        /// <summary>
        /// Read from the editing context on each access, so it follows whichever spread is current
        /// at that moment.
        /// </summary>
        protected CurrentSpread CurrentSpreadItem
        {
            get
            {
                return EditingContext.Instance.Items.GetValue(typeof(CurrentSpread)) as CurrentSpread;
            }
        }
        protected CurrentSheet CurrentSheetItem
        {
            get
            {
                return EditingContext.Instance.Items.GetValue(typeof(CurrentSheet)) as CurrentSheet;
            }
        }
        protected ISpreadSelectionService SelectionService
        {
            get
            {
                return _selectionService;
            }
        }

        /// <summary>
        /// Reads through SelectionService directly. If the service is null the access throws, and
        /// inside CanExecute OnCanExecute turns that into a disabled command.
        /// </summary>
        public IList<CellRange> Selections
        {
            get
            {
                return SelectionService.CurrentSelections;
            }
        }

        public bool SelectionIsCrossed
        {
            get { return SelectionService.SelectionIsCrossed; }
        }

        /// <summary>
        /// Compares every pair of ranges once, so n ranges take n(n-1)/2 intersection tests. A
        /// single range, or an empty list where the loops never run, gives false.
        /// </summary>
        protected bool ContainsOverlappingSelections()
        {
            if (Selections.Count == 1)
                return false;

            for (int i = 0; i < Selections.Count; i++)
            {
                for (int j = i + 1; j < Selections.Count; j++)
                {
                    CellRange sel1 = Selections[i];
                    CellRange sel2 = Selections[j];
                    if (sel1.Intersects(sel2.Row, sel2.Column, sel2.RowCount, sel2.ColumnCount))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a copy sorted by starting row ascending and leaves the service's list unchanged.
        /// The row insert and delete commands walk this copy from the end.
        /// </summary>
        protected CellRange[] GetSortedRowSelections()
        {
            var orderedCellRanges = new List<CellRange>(Selections);
            orderedCellRanges.Sort(new RowSortedCellRanges());
            return orderedCellRanges.ToArray();
        }

        public CellRange GetPrimarySelectionRange()
        {
            return SelectionService.GetPrimarySelectionRange();
        }

        public SpreadObject GetPrimarySelectionObject()
        {
            return SelectionService.GetPrimarySelectionObject();
        }

        public IList<SpreadObject> GetSelectionObjects()
        {
            return SelectionService.GetCurrentSelectionObjects();
        }

        /// <summary>
        /// Any exception from CommandExecuted is caught and dropped here, so a command that fails
        /// partway keeps whatever changes it had already made.
        /// </summary>
        private void OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
              CommandExecuted(sender, e);
            }
            catch (Exception)
            {
            }
        }

        private void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                CanCommandExecute(sender, e);
            }
            catch
            {
                // A CanCommandExecute that throws leaves the command disabled.
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Default rule for subclasses that do not override it: the command is enabled only when at
        /// least one cell range is selected.
        /// </summary>
        protected virtual void CanCommandExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Selections == null || Selections.Count == 0)
                e.CanExecute = false;
            else
                e.CanExecute = true;
        }

        protected virtual void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// Redraws each selected range on the current spread.
        /// </summary>
        protected void InvalidSelectionRanges()
        {
            foreach (CellRange range in Selections)
            {
                this.CurrentSpread.InvalidateRange(range.Row, range.Column, range.RowCount, range.ColumnCount);
            }
        }

        /// <summary>
        /// A -1 start becomes 0 and a -1 count becomes the sheet's full count. On a 100-row sheet,
        /// the range (-1, 3, -1, 1) becomes (0, 3, 100, 1), which covers every row of column 3.
        /// </summary>
        protected CellRange AdjustCellRange(CellRange cellRange)
        {
            Worksheet sheet = this.CurrentSheet;

            int row = cellRange.Row != -1 ? cellRange.Row : 0;
            int column = cellRange.Column != -1 ? cellRange.Column : 0;
            int rowCount = cellRange.RowCount != -1 ? cellRange.RowCount : sheet.RowCount;
            int columnCount = cellRange.ColumnCount != -1 ? cellRange.ColumnCount : sheet.ColumnCount;
            return new CellRange(row, column, rowCount, columnCount);
        }

        protected void InvalidPropertyGrid()
        {
            _propertyGridService.InvalidPropertyGrid();
        }

        /// <summary>
        /// Redraws the floating objects in the current selection; the picture insert command calls
        /// it after adding pictures.
        /// </summary>
        protected void InvalidSelectedFloatingObjects()
        {
            this.CurrentSpread.InvalidateFloatingObjects(SelectionService.CurrentSelectedFloatingObjects.ToArray());
        }

        protected void InvalidRibbon()
        {
        }     

        /// <summary>
        /// Collects the current sheet's charts, pictures, other floating objects and surface charts
        /// into one array, in that order.
        /// </summary>
        protected FloatingObject[] GetAllFloatingObjects()
        {
            List<FloatingObject> allfo = new List<FloatingObject>();
            foreach (var chart in this.CurrentSheet.Charts)
            {
                allfo.Add(chart);
            }
            foreach (var picture in this.CurrentSheet.Pictures)
            {
                allfo.Add(picture);
            }
            foreach (var fo in this.CurrentSheet.FloatingObjects)
            {
                allfo.Add(fo);
            }
            if (this.CurrentSheet.SurfaceCharts.Count > 0)
            {
                foreach (var surfaceChart in this.CurrentSheet.SurfaceCharts)
                {
                    allfo.Add(surfaceChart);
                }
            }
            return allfo.ToArray();
        }
    }
}
