/*
 * Static helpers for a spreadsheet editor's selection handling. Selected CellRange objects follow
 * a -1 convention: Row and RowCount of -1 mean whole columns, Column and ColumnCount of -1 mean
 * whole rows, and all four at -1 mean the whole sheet. The classifiers build on that, and the
 * expanders turn ranges into concrete row, column or cell sets, collapsing merged spans to their
 * anchor. Other helpers convert ranges to and from A1-style text, search the WPF visual tree, post
 * work to the dispatcher, and check selections against sheet tables. Several methods read the
 * current sheet and spread from the shared EditingContext.Instance items, so they depend on those
 * being set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Collections;
using GrapeCity.CalcEngine;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.UI;
using GrapeCity.CalcEngine.Expressions;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;
using System.Windows.Threading;
using DataTable = System.Data.DataTable;

namespace Quabevo.Module.CustomOutPut.Common
{
    /// <summary>
    /// 常用方法： 
    /// 1 SelectionRanges的类型判断
    /// 1.1 IsSigleCellRange 将SelectionRangles中的Range判断是否是单个cell，以进行特殊的处理策略
    /// 1.2 IsRowRange 将SelectionRangles中的Range判断是否是单行或多行，以进行特殊的处理策略
    /// 1.3 IsColumnRange 将SelectionRangles中的Range判断是否是单列或多列，以进行特殊的处理策略
    /// 1.4 IsSheetRange  将SelectionRangles中的Range判断是否是整表，以进行特殊的处理策略
    /// 
    /// 2 SelectionRanges的类型判断 结果是bool型
    /// 2.1 IsSheetSelected 判断Selection是不是Sheet
    /// 2.2 HasSelectedRows 判断Selection中是否含有Row区域
    /// 2.3 HasSelectedColumns 判断Selection中是否含有Column区域
    /// 
    /// 3 将CellType区域转为RowColumn类型集合
    /// 3.1 GetSelectedRows 获取Selection中所有选择的行
    /// 3.2 GetSelectedColumns 获取Selection中所有选择的列
    /// 3.3 GetSelectedCells 获取Selection中所有选择的Cells
    /// 
    /// 4 获取cellsCellRange集合及校验。将集合转为CellType集合,如果cellType是空唯一，说明是指定的类型
    /// 4.0 GetCellsCellRange   获取指定CellRange对应的CellRange
    /// 4.1 GetCellsCellRanges  获取指定CellRanges对应的CellRanges
    /// 4.2 ValidCellsCellRange 校验指定CellRange是否在(rowCount,columnCount)对应的有效范围内
    /// </summary>
    internal static class SpreadUtility
    {
        #region 类型判断

        /// <summary>
        /// True only for a concrete 1x1 range; a whole-row, whole-column or multi-cell range fails.
        /// </summary>
        public static bool IsSigleCellRange(CellRange cellRange)
        {
            return cellRange.Row > -1 &&
                   cellRange.Column > -1 &&
                   cellRange.RowCount == 1 &&
                   cellRange.ColumnCount == 1;
        }

        /// <summary>
        /// Whole rows have both column fields at -1 and both row fields set, e.g. (2,-1,3,-1)
        /// covers rows 2..4.
        /// </summary>
        public static bool IsRowRange(CellRange cellRange)
        {
            return cellRange.Column == -1 &&
                   cellRange.ColumnCount == -1 &&
                   cellRange.Row != -1 &&
                   cellRange.RowCount != -1;
        }

        public static bool IsColumnRange(CellRange cellRange)
        {
            return cellRange.Row == -1 &&
                   cellRange.RowCount == -1 &&
                   cellRange.Column != -1 &&
                   cellRange.ColumnCount != -1;
        }

        /// <summary>
        /// All four fields at -1 is the whole-sheet selection form.
        /// </summary>
        public static bool IsSheetRange(CellRange cellRange)
        {
            return cellRange.Row == -1 &&
                   cellRange.RowCount == -1 &&
                   cellRange.Column == -1 &&
                   cellRange.ColumnCount == -1;
        }

        /// <summary>
        /// The foreach casts each item to CellRange, so any other object type throws; null input
        /// gives false. HasSelectedRows and HasSelectedColumns below work the same way.
        /// </summary>
        public static bool IsSheetSelected(IEnumerable<object> selectedObjects)
        {
            if (selectedObjects == null)
                return false;
            foreach (CellRange range in selectedObjects)
            {
                if (IsSheetRange(range))
                    return true;
            }
            return false;
        }

        public static bool HasSelectedRows(IEnumerable<object> selectedObjects)
        {
            if (selectedObjects == null)
                return false;
            foreach (CellRange range in selectedObjects)
            {
                if (IsRowRange(range))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool HasSelectedColumns(IEnumerable<object> selectedObjects)
        {
            if (selectedObjects == null)
                return false;
            foreach (CellRange range in selectedObjects)
            {
                if (IsColumnRange(range))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region 行列集合和SelectRanges集合的相互转化

        /// <summary>
        /// Collects the indices of whole rows in the selection, one per merged block. Each row is
        /// checked against the span at column 0. With no span, the row is added; a span that starts
        /// on this row and covers every column adds the row and jumps past the block. Example: a
        /// span over rows 3..5 across all columns adds 3, sets row to 5, and the loop continues at
        /// 6. Rows inside a span that starts higher, or under a span narrower than the sheet, are
        /// not added.
        /// </summary>
        public static HashSet<int> GetSelectedRows(Worksheet sheet, IEnumerable<object> selectedObjects)
        {
            HashSet<int> rows = new HashSet<int>();
            foreach (var obj in selectedObjects)
            {
                var range = (CellRange)obj;
                if (SpreadUtility.IsRowRange(range))
                {
                    for (int row = range.Row; row < range.Row + range.RowCount; row++)
                    {
                        CellRange spanCell = sheet.GetSpanCell(row, 0);
                        if (spanCell == null)
                        {
                            rows.Add(row);
                        }
                        else
                        {
                            if (spanCell.Row == row && spanCell.ColumnCount == sheet.ColumnCount)
                            {
                                rows.Add(row);
                                row = spanCell.Row + spanCell.RowCount - 1;
                            }
                        }
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// Column counterpart of GetSelectedRows: it tests the span at row 0 and requires that span
        /// to cover every row of the sheet.
        /// </summary>
        public static HashSet<int> GetSelectedColumns(Worksheet sheet, IEnumerable<object> selectedObjects)
        {
            HashSet<int> columns = new HashSet<int>();
            foreach (var obj in selectedObjects)
            {
                var range = (CellRange)obj;
                if (SpreadUtility.IsColumnRange(range))
                {
                    for (int column = range.Column; column < range.Column + range.ColumnCount; column++)
                    {
                        CellRange spanCell = sheet.GetSpanCell(0, column);
                        if (spanCell == null)
                        {
                            columns.Add(column);
                        }
                        else
                        {
                            if (spanCell.RowCount == sheet.RowCount && spanCell.Column == column)
                            {
                                columns.Add(column);
                                column = spanCell.Column + spanCell.ColumnCount - 1;
                            }
                        }
                    }
                }
            }
            return columns;
        }

        /// <summary>
        /// Returns anchor cells of concrete (no -1 field) ranges as Points, with X holding the row
        /// and Y the column. Whole-row, whole-column and sheet ranges are ignored. Null inputs or a
        /// sheet with no rows or columns give an empty set.
        /// </summary>
        public static HashSet<Point> GetSelectedCells(Worksheet sheet, IEnumerable<object> selectedRanges)
        {
            HashSet<Point> cells = new HashSet<Point>();
            if (sheet == null || selectedRanges == null)
                return cells;
            if (sheet.RowCount <= 0 || sheet.ColumnCount <= 0)
                return cells;
            foreach (var obj in selectedRanges)
            {
                var range = (CellRange)obj;
                bool isCell = range.Row != -1 &&
                              range.RowCount != -1 &&
                              range.Column != -1 &&
                              range.ColumnCount != -1;
                if (isCell)
                {
                    for (int r = range.Row; r < range.Row + range.RowCount; r++)
                    {
                        for (int c = range.Column; c < range.Column + range.ColumnCount; c++)
                        {
                            CellRange spanCell = sheet.GetSpanCell(r, c);
                            if (spanCell == null)
                            {
                                cells.Add(new Point(r, c));
                            }
                            else
                            {
                                // Only a span's top-left cell is added, then c jumps to the span's
                                // last column. Example, span over rows 1..2 and columns 1..2:
                                // (1,1) is added and column 2 skipped. On row 2 the span starts on
                                // row 1, so (2,1) and (2,2) are both skipped.
                                if (spanCell.Row == r && spanCell.Column == c)
                                {
                                    cells.Add(new Point(r, c));
                                    c = spanCell.Column + spanCell.ColumnCount - 1;
                                }
                            }
                        }
                    }
                }
            }
            return cells;
        }

        /// <summary>
        /// 检查range范围内是否含有合并单元格
        /// </summary>
        /// <param name="spanModel"></param>
        /// <param name="selections"></param>
        /// <returns></returns>
        public static bool HasSpans(SheetSpanModel spanModel, IEnumerable<CellRange> selections)
        {
            foreach (CellRange range in selections)
            {
                // One enumerated span inside the range is enough to answer true.
                IEnumerator spans = spanModel.GetEnumerator(range.Row, range.Column, range.RowCount, range.ColumnCount);
                if (spans.MoveNext())
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region 构造Cells区域

        /// <summary>
        /// Replaces -1 fields with concrete extents taken from the supplied sheet size. Example
        /// with rowCount 100: the column range (-1,2,-1,3) gives (0,2,100,3), and a whole sheet
        /// gives (0,0,100,columnCount). A concrete range keeps its own size and the size arguments
        /// are ignored.
        /// </summary>
        public static CellRange GetCellsCellRange(CellRange cellRange, int rowCount, int columnCount)
        {
            int row;
            int column;

            if (SpreadUtility.IsColumnRange(cellRange))
            {
                row = 0;
                column = cellRange.Column;
                columnCount = cellRange.ColumnCount;
            }
            else if (SpreadUtility.IsRowRange(cellRange))
            {
                row = cellRange.Row;
                column = 0;
                rowCount = cellRange.RowCount;
            }
            else if (SpreadUtility.IsSheetRange(cellRange))
            {
                row = 0;
                column = 0;
            }
            else
            {
                row = cellRange.Row;
                column = cellRange.Column;
                rowCount = cellRange.RowCount;
                columnCount = cellRange.ColumnCount;
            }
            return new CellRange(row, column, rowCount, columnCount);
        }

        /// <summary>
        /// Maps each range through GetCellsCellRange, keeping order and length.
        /// </summary>
        public static CellRange[] GetCellsCellRanges(CellRange[] cellRagnes, int rowCount, int columnCount)
        {
            List<CellRange> list = new List<CellRange>();
            foreach (var range in cellRagnes)
            {
                list.Add(GetCellsCellRange(range, rowCount, columnCount));
            }
            return list.ToArray();
        }

        /// <summary>
        /// Trims a range to the sheet size. A start row or column at or beyond rowCount or
        /// columnCount falls back to the single cell at 0,0. Example: row 8 with RowCount 5 and
        /// rowCount 10 gives RowCount 2.
        /// </summary>
        public static CellRange ValidCellsCellRange(CellRange cellRange, int rowCount, int columnCount)
        {
            int row = cellRange.Row;
            int column = cellRange.Column;
            if (row >= rowCount || column >= columnCount)
                return new CellRange(0, 0, 1, 1);
            int rc = cellRange.RowCount;
            int cc = cellRange.ColumnCount;
            if (row + rc > rowCount)
                rc = rowCount - row;
            if (column + cc > columnCount)
                cc = columnCount - column;
            return new CellRange(row, column, rc, cc);
        }

        #endregion

        #region Convert Excel String

        /// <summary>
        /// 从Excel的主题文件中获取颜色
        /// </summary>
        /// <param name="themeColor"></param>
        /// <returns></returns>
        public static Color GetThemeColor(string themeColor)
        {
            // Reads the current sheet from the editing context; with no current sheet the result
            // is Transparent.
            CurrentSheet cs = EditingContext.Instance.Items.GetValue(typeof(CurrentSheet)) as CurrentSheet;
            if (cs != null && cs.Sheet != null)
            {
                return ((IThemeSupport)cs.Sheet).GetThemeColor(themeColor);
            }
            return Colors.Transparent;
        }

        /// <summary>
        /// CellRange转化为Excel的格式字符串(如A1:B2)
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public static string GetCellRangeString(CellRange range)
        {
            if (range == null)
                return "";
            // Whole-column forms come first: Column 2 with ColumnCount 3 gives "C:E", and the all
            // -1 sheet form gives "1:" plus the current sheet's row count. Mixed forms give an
            // empty string.
            if (range.Row == -1 && range.RowCount == -1)
            {
                if (range.Column >= 0 && range.ColumnCount >= 0)
                    return IndexToLetter(range.Column) + ":" + IndexToLetter(range.Column + range.ColumnCount - 1);
                else if (range.Column == -1 && range.ColumnCount == -1)
                {
                    var cs = EditingContext.Instance.Items.GetValue(typeof(CurrentSheet)) as CurrentSheet;
                    return "1:" + cs.Sheet.RowCount.ToString();
                }
                else
                    return "";
            }
            else if (range.Column == -1 && range.ColumnCount == -1)
            {
                // Whole rows print with 1-based numbers: Row 1 with RowCount 3 gives "2:4".
                if (range.Row >= 0 && range.RowCount >= 0)
                    return (range.Row + 1).ToString() + ":" + (range.Row + range.RowCount).ToString();
                else if (range.Row == -1 && range.RowCount == -1)
                {
                    var cs = EditingContext.Instance.Items.GetValue(typeof(CurrentSheet)) as CurrentSheet;
                    return "1:" + cs.Sheet.RowCount.ToString();
                }
                else
                    return "";
            }
            else
            {
                // Concrete ranges add 1 to 0-based row indices: (0,0,2,2) gives "A1:B2", and a 1x1
                // range gives only its start cell.
                int row = range.Row;
                int column = range.Column;
                string startCell = IndexToLetter(column) + (row + 1).ToString();
                if (range.RowCount == 1 && range.ColumnCount == 1)
                    return startCell;
                row = row + range.RowCount - 1;
                column = column + range.ColumnCount - 1;
                string endCell = IndexToLetter(column) + (row + 1).ToString();
                return startCell + ":" + endCell;
            }
        }

        /// <summary>
        /// Excel的格式字符串(如A1:B2 D1:D2...)转换为CellRange
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public static List<CellRange> GetCellRanges(string range)
        {
            if (string.IsNullOrWhiteSpace(range))
                return null;
            // Parts are split on spaces and commas. Empty or unparsable parts are skipped, so the
            // result can be an empty list, while blank input returns null.
            string[] strs = range.Split(new char[] { ' ', ',' });
            var ranges = new List<CellRange>();
            foreach (string str in strs)
            {
                var cr = ToCellRange(str);
                if (cr != null)
                    ranges.Add(cr);
            }
            return ranges;
        }


        internal static CellRange ToCellRange(string range)
        {
            try
            {
                GrapeCity.CalcEngine.CalcParser p = new GrapeCity.CalcEngine.CalcParser();
                // Parses with the calculation engine's parser. Any expression other than a single
                // cell or a range, and any exception, yields null.
                GrapeCity.CalcEngine.Expressions.CalcExpression exp = p.Parse(range, new GrapeCity.CalcEngine.CalcParserContext(false, 0, 0, null));
                if (exp is CalcCellExpression)
                {
                    CalcCellExpression cellExp = exp as CalcCellExpression;
                    return new CellRange(cellExp.Row, cellExp.Column, 1, 1);
                }
                if (exp is CalcRangeExpression)
                {
                    CalcRangeExpression rangExp = exp as CalcRangeExpression;
                    if (rangExp.IsFullColumn)
                    {
                        // Full-column references use the -1 row form and full-row references the
                        // -1 column form, so the results feed the classifiers above. Counts are
                        // End minus Start plus 1.
                        return new CellRange(-1, rangExp.StartColumn, -1, rangExp.EndColumn - rangExp.StartColumn + 1);
                    }
                    else if (rangExp.IsFullRow)
                    {
                        return new CellRange(rangExp.StartRow, -1, rangExp.EndRow - rangExp.StartRow + 1, -1);
                    }
                    else
                    {
                        return new CellRange(rangExp.StartRow, rangExp.StartColumn, rangExp.EndRow - rangExp.StartRow + 1, rangExp.EndColumn - rangExp.StartColumn + 1);
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Converts a 0-based column index to letters in bijective base 26. The index++ makes it
        /// 1-based; each step prepends the letter for (index-1)%26, then divides index-1 by 26.
        /// Example: 27 becomes 28, giving 'B', then index 1 gives 'A', so the result is "AB"; 0
        /// gives "A" and 25 gives "Z". A negative index gives an empty string.
        /// </summary>
        public static string IndexToLetter(int index)
        {
            StringBuilder result = new StringBuilder();
            int insertAt = result.Length;
            for (index++; index > 0; index = (index - 1) / 26)
                result.Insert(insertAt, (char)('A' + (index - 1) % 26));
            return result.ToString();
        }

        #endregion

        #region sync call ui thread

        /// <summary>
        /// Queues the action on the calling thread's dispatcher at ApplicationIdle and returns at
        /// once. The action runs after pending input and rendering, and only while that dispatcher
        /// is running, so call this from the UI thread.
        /// </summary>
        public static void AsynCall(Action action)
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(action, DispatcherPriority.ApplicationIdle);
        }

        #endregion

        #region 控件相关


        /// <summary>
        /// Searches descendants depth-first in pre-order. A child of type T matches when its Name
        /// equals childName, and a null childName matches any T. The first match in child order
        /// wins, and default(T) is returned when none is found.
        /// </summary>
        public static T FindFirstVisualChild<T>(DependencyObject obj, string childName) where T : DependencyObject
        {
            if (obj == null)
            {
                return default(T);
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T && ((child.GetValue(FrameworkElement.NameProperty)).ToString() == childName || childName == null))
                {
                    return (T)(child);
                }
                T childOfChild = FindFirstVisualChild<T>(child, childName);
                if (childOfChild != null)
                {
                    return childOfChild;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Walks up through visual parents and returns the nearest ancestor of type T with the
        /// given Name, or any name when parentName is null. The recursion ends when it reaches a
        /// null parent.
        /// </summary>
        public static T FindFirstVisualParent<T>(DependencyObject obj, string parentName) where T : DependencyObject
        {
            if (obj == null)
            {
                return default(T);
            }
            DependencyObject parent = VisualTreeHelper.GetParent(obj);
            if (parent != null && parent is T && ((parent.GetValue(FrameworkElement.NameProperty)).ToString() == parentName || parentName == null))
                return (T)(parent);
            else
            {
                T parentOfParent = FindFirstVisualParent<T>(parent, parentName);
                if (parentOfParent != null)
                    return parentOfParent;
                else
                {
                    return default(T);
                }
            }
        }

        #endregion

        #region 逻辑相关

        /// <summary>
        /// True only if the range lies inside the active viewport of the current spread, built from
        /// that viewport's top and bottom rows and left and right columns. A missing spread or
        /// sheet, or a spread that is not a GcSpreadSheet, gives false.
        /// </summary>
        public static bool IsRangeInVisibleView(CellRange range)
        {
            CurrentSpread spread = EditingContext.Instance.Items.GetValue<CurrentSpread>();
            if (spread == null || spread.Spread == null)
            {
                return false;
            }

            CurrentSheet sheet = EditingContext.Instance.Items.GetValue<CurrentSheet>();
            if (sheet == null || sheet.Sheet == null)
            {
                return false;
            }

            GcSpreadSheet gc = spread.Spread as GcSpreadSheet;
            if (gc != null)
            {
                ViewportInfo info = sheet.Sheet.GetViewportInfo();

                int viewPortRow = gc.GetViewportTopRow(info.ActiveRowViewport);
                int viewPortRowEnd = gc.GetViewportBottomRow(info.ActiveRowViewport);

                int viewPortColumn = gc.GetViewportLeftColumn(info.ActiveColumnViewport);
                int viewPortColumnEnd = gc.GetViewportRightColumn(info.ActiveColumnViewport);

                CellRange cellRange = new CellRange(viewPortRow, viewPortColumn, viewPortRowEnd - viewPortRow + 1, viewPortColumnEnd - viewPortColumn + 1);

                if (cellRange.Contains(range))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces a -1 start with 0 and its count with the sheet's full size. Example:
        /// (-1,2,-1,3) becomes (0,2,RowCount,3). The test looks at Row and Column, not at the
        /// counts. A null sheet returns the range unchanged.
        /// </summary>
        public static CellRange FixRange(Worksheet sheet, CellRange range)
        {
            if (sheet != null)
            {
                int row = (range.Row < 0 ? 0 : range.Row);
                int column = (range.Column < 0 ? 0 : range.Column);
                int rowCount = (range.Row < 0 ? sheet.RowCount : range.RowCount);
                int columnCount = (range.Column < 0 ? sheet.ColumnCount : range.ColumnCount);
                return new CellRange(row, column, rowCount, columnCount);
            }
            return range;
        }

        /// <summary>
        /// Appends 1, 2 and so on until FindTable no longer finds the name. Example: with "Table"
        /// and "Table1" taken, the result is "Table2". A null sheet or name returns the input.
        /// </summary>
        public static string CoerceTableName(Worksheet sheet, string tableName)
        {
            string newTableName = tableName;
            if (sheet != null && tableName != null)
            {
                SheetTable st = FindTable(sheet, tableName);
                int index = 1;
                while (st != null)
                {
                    newTableName = tableName + index.ToString();
                    st = FindTable(sheet, newTableName);
                    index++;
                }
            }
            return newTableName;
        }

        //来源GC代码，检查table是否签含选择区域
        internal static bool CanExecutSortFilter(SheetTable[] tables, IList<CellRange> selections)
        {
            // For each table, every selection must lie either fully inside its range or fully
            // outside it. A selection that overlaps a table without being contained, or a mix of
            // contained and outside selections for one table, sets false and stops both loops.
            // Example: table A1:D10 with selections B2:C3 and F1:F2 gives false. No tables or no
            // selections give true.
            bool execute = true;
            if (tables != null && tables.Length > 0 && selections != null && selections.Count > 0)
            {
                foreach (SheetTable st in tables)
                {
                    if (!execute)
                        break;
                    CellRange range = st.Range;
                    bool bContains = false;
                    bool bNotContains = false;
                    foreach (CellRange selection in selections)
                    {
                        if (!execute)
                            break;
                        if (range.Contains(selection))
                        {
                            bContains = true;
                            if (bNotContains)
                            {
                                execute = false;
                            }
                        }
                        else if (range.Intersects(selection.Row, selection.Column, selection.RowCount, selection.ColumnCount))
                        {
                            execute = false;
                        }
                        else
                        {
                            bNotContains = true;
                            if (bContains)
                            {
                                execute = false;
                            }
                        }
                    }
                }
            }
            return execute;
        }

        /// <summary>
        /// True when any table's range fully contains the range; a null range or no tables give
        /// false.
        /// </summary>
        internal static bool TableContainsRangle(SheetTable[] tables, CellRange range)
        {
            if (range != null && tables != null && tables.Length > 0)
            {
                foreach (SheetTable st in tables)
                {
                    if (st.Range.Contains(range))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Get sheet table by name
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        private static SheetTable FindTable(Worksheet sheet, string tableName)
        {
            // When the sheet belongs to a workbook, the lookup goes through the workbook, whose
            // out argument receives the sheet that owns the table. Otherwise only this sheet is
            // searched.
            SheetTable st = null;
            if (sheet.Workbook != null)
            {
                Worksheet _sheet = new Worksheet();
                st = sheet.Workbook.FindTable(tableName, out _sheet);
            }
            else
            {
                st = sheet.FindTable(tableName);
            }
            return st;
        }

        #endregion

    }

}
