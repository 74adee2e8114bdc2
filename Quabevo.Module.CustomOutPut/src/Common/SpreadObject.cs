/*
 * Wraps one spreadsheet object (a Cell, Column, Row or Worksheet) behind a single set of style and
 * content properties, so callers can read and change formatting without branching on the kind they
 * hold. Each getter tries the casts in a fixed order and returns the first match's value, or a
 * neutral fallback when nothing matches. For a Worksheet it reads and writes the sheet's
 * DefaultStyle. Most setters write only when the new value differs from the current one, and the
 * Reset methods forward to the wrapped object's own reset calls. Merge checks use the spread found
 * in the shared EditingContext, so IsMerged depends on that context holding a spread with an
 * active sheet.
 */
using GrapeCity.Windows.SpreadSheet.UI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet;

namespace Quabevo.Module.CustomOutPut.Common
{
    /// <summary>
    /// 用于包装Cell，Column，Row对象的Spread操作类
    /// </summary>
    public class SpreadObject
    {
        /// <summary>
        /// Assigned only by the constructor and never changed, so the kind of object a wrapper
        /// dispatches to is fixed for its lifetime. Null, or any type other than Cell, Column, Row
        /// or Worksheet, is accepted. In that case every getter returns its fallback, and every
        /// setter and Reset method does nothing.
        /// </summary>
        private Object _wrappedObject = null;
        /// <summary>
        /// 包装的Cell,Column,Row对象
        /// </summary>
        public Object WrappedObject
        {
            // Returns the stored instance itself, so callers can reach members this wrapper does
            // not cover. Nothing is cached here, so changes made directly on that instance show up
            // at once in this wrapper's getters.
            get
            {
                return _wrappedObject;
            }
        }

        #region 数据区属性

        /// <summary>
        /// Font weight of the wrapped target. For a Worksheet this is the weight of the sheet's
        /// DefaultStyle, not of any particular cell.
        /// </summary>
        public FontWeight FontWeight
        {
            // Casts are tried in the order Cell, Column, Row, Worksheet, and the first one that
            // succeeds supplies the result. Any other wrapped object reports FontWeights.Normal,
            // so a Normal result does not prove the target has a weight of its own.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.FontWeight;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.FontWeight;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.FontWeight;
                }
                Worksheet tempSheet =_wrappedObject as Worksheet;
                if (tempSheet!=null)
                {
                    return tempSheet.DefaultStyle.FontWeight;
                }
                return FontWeights.Normal;
            }
            // The nested else branches attempt each cast only after the previous one fails. The
            // target is assigned only when its weight differs, so setting Bold on a cell that is
            // already Bold never calls the cell's setter.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.FontWeight != value)
                    {
                        tempCell.FontWeight = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.FontWeight != value)
                        {
                            tempColumn.FontWeight = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.FontWeight != value)
                            {
                                tempRow.FontWeight = value;
                            }
                        }
                        else
                        {
                            Worksheet tempSheet = _wrappedObject as Worksheet;
                            // The null check and the difference test are joined in one condition.
                            // A sheet is updated through its DefaultStyle rather than through any
                            // cell, row or column.
                            if (tempSheet != null && tempSheet.DefaultStyle.FontWeight != value)
                            {
                                tempSheet.DefaultStyle.FontWeight = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only a Cell has text in this wrapper. Column, Row and Worksheet wrappers read as an
        /// empty string and ignore writes.
        /// </summary>
        public Object Text
        {
            get
            {
                // For a cell, the cell's Text is returned as it is. Every other case returns
                // string.Empty rather than null, so callers can use the result without a null
                // check.
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.Text;
                }
                return string.Empty;
            }
            // A null value is ignored rather than clearing the cell, and any other value is stored
            // as its ToString() form. Example: assigning the integer 42 writes "42", and assigning
            // 42 again compares "42" with "42" and skips the write.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    // The text is compared as a string, so any two values that format to the same
                    // text count as unchanged, even if their types differ.
                    if (value != null && tempCell.Text != value.ToString())
                    {
                        tempCell.Text = value.ToString();
                    }
                }
                else
                {
                }
            }
        }

        /// <summary>
        /// Italic or normal style of the wrapped target, taken from DefaultStyle when the target is
        /// a Worksheet.
        /// </summary>
        public FontStyle FontStyle
        {
            // Uses the same cast order as the other getters, Cell, Column, Row, Worksheet. The
            // fallback for anything else is FontStyles.Normal.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.FontStyle;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.FontStyle;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.FontStyle;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.FontStyle;
                }
                return FontStyles.Normal;
            }
            // Only the first cast that succeeds is acted on, and the target is written only when
            // its style differs from the new value.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.FontStyle != value)
                    {
                        tempCell.FontStyle = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.FontStyle != value)
                        {
                            tempColumn.FontStyle = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.FontStyle != value)
                            {
                                tempRow.FontStyle = value;
                            }
                        }
                        else
                        {
                            // For a sheet, the DefaultStyle font style is compared with the new
                            // value before it is assigned, just as in the cell, column and row
                            // branches.
                            Worksheet tempSheet = _wrappedObject as Worksheet;
                            if (tempSheet != null)
                            {
                                if (tempSheet.DefaultStyle.FontStyle != value)
                                {
                                    tempSheet.DefaultStyle.FontStyle = value;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Font family of the wrapped target. It is a reference-typed value that may come back
        /// null.
        /// </summary>
        public FontFamily FontFamily
        {
            // The fallback for an unsupported wrapped object is null. Callers that format or
            // measure text with the result must handle that case.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.FontFamily;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.FontFamily;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.FontFamily;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.FontFamily;
                }
                return null;
            }
            // Each branch compares with the type's != operator before it writes, so the write is
            // skipped only when that comparison reports the families equal.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.FontFamily != value)
                    {
                        tempCell.FontFamily = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.FontFamily != value)
                        {
                            tempColumn.FontFamily = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.FontFamily != value)
                            {
                                tempRow.FontFamily = value;
                            }
                        }
                        // This test follows the Row test without an else, so it is reached whether
                        // or not the Row cast succeeded. The Worksheet cast succeeds only when the
                        // wrapped object is a Worksheet.
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.FontFamily != value)
                            {
                                tempSheet.DefaultStyle.FontFamily = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Theme font name as a string, read from or written to the sheet's DefaultStyle for a
        /// Worksheet.
        /// </summary>
        public string FontTheme
        {
            // Returns null both for an unsupported wrapped object and for whatever null value the
            // target itself reports, so null alone does not tell the two cases apart.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.FontTheme;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.FontTheme;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.FontTheme;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.FontTheme;
                }
                return null;
            }
            // String != compares contents, so assigning an equal string built elsewhere skips the
            // write. Assigning null to a target whose theme is already null also writes nothing.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.FontTheme != value)
                    {
                        tempCell.FontTheme = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.FontTheme != value)
                        {
                            tempColumn.FontTheme = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.FontTheme != value)
                            {
                                tempRow.FontTheme = value;
                            }
                        }
                        // Reached after the Row branch whatever its result, but it acts only when
                        // the wrapped object is a Worksheet.
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.FontTheme != value)
                            {
                                tempSheet.DefaultStyle.FontTheme = value;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Horizontal stretch of the font, with the same dispatch and DefaultStyle mapping as the
        /// other font properties.
        /// </summary>
        public FontStretch FontStretch
        {
            // An unsupported wrapped object reports FontStretches.Normal.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.FontStretch;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.FontStretch;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.FontStretch;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.FontStretch;
                }
                return FontStretches.Normal;
            }
            // FontStretch is a value type, so != compares the stretch values themselves. An equal
            // stretch never reaches the target's setter.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.FontStretch != value)
                    {
                        tempCell.FontStretch = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.FontStretch != value)
                        {
                            tempColumn.FontStretch = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.FontStretch != value)
                            {
                                tempRow.FontStretch = value;
                            }
                        }
                        else
                        {
                            Worksheet tempSheet = _wrappedObject as Worksheet;
                            if (tempSheet != null)
                            {
                                if (tempSheet.DefaultStyle.FontStretch != value)
                                {
                                    tempSheet.DefaultStyle.FontStretch = value;
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Background theme color name. The get and set pair gives callers one entry point for a
        /// theme-based fill, alongside the brush-based Background.
        /// </summary>
        public String BackgroundThemeColor
        {
            // Tried in the order Cell, Column, Row, Worksheet. An unsupported object yields null.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.BackgroundThemeColor;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.BackgroundThemeColor;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.BackgroundThemeColor;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.BackgroundThemeColor;
                }
                return null;
            }
            // The cell, column and row branches assign without comparing first, so their setters
            // run even when the value is unchanged. Only the sheet branch checks for a difference.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    tempCell.BackgroundThemeColor = value;
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        tempColumn.BackgroundThemeColor = value;
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            tempRow.BackgroundThemeColor = value;
                        }
                        // The sheet check is not inside an else of the Row test, so it runs after
                        // that test as well. It writes only when the object is a Worksheet whose
                        // DefaultStyle theme color differs.
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.BackgroundThemeColor != value)
                            {
                                tempSheet.DefaultStyle.BackgroundThemeColor = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Foreground theme color name, the theme-based counterpart of the Foreground brush.
        /// </summary>
        public String ForegroundThemeColor
        {
            // Returns null for an unsupported wrapped object, in the same way as the background
            // theme color.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.ForegroundThemeColor;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.ForegroundThemeColor;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.ForegroundThemeColor;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.ForegroundThemeColor;
                }
                return null;
            }
            // As with the background theme color, the cell, column and row branches assign
            // directly, while the Worksheet branch compares with DefaultStyle before it writes.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    tempCell.ForegroundThemeColor = value;
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        tempColumn.ForegroundThemeColor = value;
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            tempRow.ForegroundThemeColor = value;
                        }
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.ForegroundThemeColor != value)
                            {
                                tempSheet.DefaultStyle.ForegroundThemeColor = value;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Top border line of the wrapped target. It is a BorderLine reference that may be null.
        /// </summary>
        public BorderLine BorderTop
        {
            // Returns null when the wrapped object is none of the four supported kinds. A null
            // from a real target can mean that no border is set, so null alone does not identify
            // the case.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.BorderTop;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.BorderTop;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.BorderTop;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.BorderTop;
                }
                return null;
            }
            // The != operator on BorderLine decides whether a write happens. Unless BorderLine
            // defines that operator, two separately built lines with identical settings count as
            // different and both are written.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.BorderTop != value)
                    {
                        tempCell.BorderTop = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.BorderTop != value)
                        {
                            tempColumn.BorderTop = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.BorderTop != value)
                            {
                                tempRow.BorderTop = value;
                            }
                        }
                        // Runs after the Row test without an else. The cast succeeds only for a
                        // Worksheet, whose DefaultStyle top border is then updated.
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.BorderTop != value)
                            {
                                tempSheet.DefaultStyle.BorderTop = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Left border line, dispatched exactly like BorderTop.
        /// </summary>
        public BorderLine BorderLeft
        {
            // The fallback is null for unsupported wrapped objects.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.BorderLeft;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.BorderLeft;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.BorderLeft;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.BorderLeft;
                }
                return null;
            }
            // The write is skipped when the target's current left border compares equal to the new
            // value.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.BorderLeft != value)
                    {
                        tempCell.BorderLeft = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.BorderLeft != value)
                        {
                            tempColumn.BorderLeft = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.BorderLeft != value)
                            {
                                tempRow.BorderLeft = value;
                            }
                        }
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.BorderLeft != value)
                            {
                                tempSheet.DefaultStyle.BorderLeft = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Right border line, handled the same way as the other three borders.
        /// </summary>
        public BorderLine BorderRight
        {
            // The cast order and null fallback match BorderLeft.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.BorderRight;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.BorderRight;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.BorderRight;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.BorderRight;
                }
                return null;
            }
            // An unchanged border leaves the target's setter uncalled, and only the branch whose
            // cast succeeds writes anything.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.BorderRight != value)
                    {
                        tempCell.BorderRight = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.BorderRight != value)
                        {
                            tempColumn.BorderRight = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.BorderRight != value)
                            {
                                tempRow.BorderRight = value;
                            }
                        }
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.BorderRight != value)
                            {
                                tempSheet.DefaultStyle.BorderRight = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bottom border line, handled the same way as the other three borders.
        /// </summary>
        public BorderLine BorderBottom
        {
            // The cast order and null fallback match the other border getters.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.BorderBottom;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.BorderBottom;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.BorderBottom;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.BorderBottom;
                }
                return null;
            }
            // A sheet has its DefaultStyle bottom border updated, while cells, columns and rows
            // are updated directly.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.BorderBottom != value)
                    {
                        tempCell.BorderBottom = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.BorderBottom != value)
                        {
                            tempColumn.BorderBottom = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.BorderBottom != value)
                            {
                                tempRow.BorderBottom = value;
                            }
                        }
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.BorderBottom != value)
                            {
                                tempSheet.DefaultStyle.BorderBottom = value;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Font size as a double, in whatever unit the spreadsheet types use.
        /// </summary>
        public double FontSize
        {
            // Returns -1 when the wrapped object is not a supported kind, a value callers can test
            // for instead of a real size.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.FontSize;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.FontSize;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.FontSize;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.FontSize;
                }
                return -1;
            }
            // The comparison is an exact double comparison. Example: a cell at 10.5 given 10.5 is
            // left alone, while a cell at 10.5 given 10.50001 is written. No range check is made,
            // so zero or negative sizes pass straight through to the target.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.FontSize != value)
                    {
                        tempCell.FontSize = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.FontSize != value)
                        {
                            tempColumn.FontSize = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.FontSize != value)
                            {
                                tempRow.FontSize = value;
                            }
                        }
                        // Follows the Row test without an else, but acts only when the wrapped
                        // object is a Worksheet.
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.FontSize != value)
                            {
                                tempSheet.DefaultStyle.FontSize = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Brush used to draw text. It is a reference that may be null.
        /// </summary>
        public Brush Foreground
        {
            // An unsupported wrapped object yields null.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.Foreground;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.Foreground;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.Foreground;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.Foreground;
                }
                return null;
            }
            // The cell, column and row branches assign directly without comparing, so the same
            // brush set twice calls the setter twice. The sheet branch compares references before
            // it writes.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    tempCell.Foreground = value;
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        tempColumn.Foreground = value;
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            tempRow.Foreground = value;
                        }
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.Foreground != value)
                            {
                                tempSheet.DefaultStyle.Foreground = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Brush used to fill the wrapped target's area.
        /// </summary>
        public Brush Background
        {
            // Tried in the order Cell, Column, Row, Worksheet, with a null fallback.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.Background;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.Background;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.Background;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.Background;
                }
                return null;
            }
            // Every branch assigns the brush directly, including the sheet branch, so the target's
            // setter is called even when the brush is unchanged.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    tempCell.Background = value;
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        tempColumn.Background = value;
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            tempRow.Background = value;
                        }
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            tempSheet.DefaultStyle.Background = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Horizontal alignment of content in the wrapped target, taken from DefaultStyle when the
        /// target is a Worksheet.
        /// </summary>
        public CellHorizontalAlignment HorizontalAlignment
        {
            // The fallback for an unsupported wrapped object is CellHorizontalAlignment.General.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.HorizontalAlignment;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.HorizontalAlignment;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.HorizontalAlignment;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.HorizontalAlignment;
                }
                return CellHorizontalAlignment.General;
            }
            // The enum values are compared directly, and only a different alignment is written to
            // the one target whose cast succeeds.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.HorizontalAlignment != value)
                    {
                        tempCell.HorizontalAlignment = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.HorizontalAlignment != value)
                        {
                            tempColumn.HorizontalAlignment = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.HorizontalAlignment != value)
                            {
                                tempRow.HorizontalAlignment = value;
                            }
                        }
                        // Reached after the Row branch, but the Worksheet cast succeeds only for a
                        // Worksheet, so a Row is never written twice.
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.HorizontalAlignment != value)
                            {
                                tempSheet.DefaultStyle.HorizontalAlignment = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Vertical alignment of content in the wrapped target.
        /// </summary>
        public CellVerticalAlignment VerticalAlignment
        {
            // An unsupported wrapped object reports CellVerticalAlignment.Top as the alignment.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.VerticalAlignment;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.VerticalAlignment;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.VerticalAlignment;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.VerticalAlignment;
                }
                return CellVerticalAlignment.Top;
            }
            // The write is skipped when the alignment already matches. The sheet case updates
            // DefaultStyle.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.VerticalAlignment != value)
                    {
                        tempCell.VerticalAlignment = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.VerticalAlignment != value)
                        {
                            tempColumn.VerticalAlignment = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.VerticalAlignment != value)
                            {
                                tempRow.VerticalAlignment = value;
                            }
                        }
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.VerticalAlignment != value)
                            {
                                tempSheet.DefaultStyle.VerticalAlignment = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Indent level of the text as an integer.
        /// </summary>
        public int TextIndent
        {
            // Returns 0 when the wrapped object is unsupported, which is the same value a target
            // with no indent would give.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.TextIndent;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.TextIndent;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.TextIndent;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.TextIndent;
                }
                return 0;
            }
            // The integer is passed to the target unchanged. No range check is done here, so
            // negative values reach the target's setter as given.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.TextIndent != value)
                    {
                        tempCell.TextIndent = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.TextIndent != value)
                        {
                            tempColumn.TextIndent = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.TextIndent != value)
                            {
                                tempRow.TextIndent = value;
                            }
                        }
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.TextIndent != value)
                            {
                                tempSheet.DefaultStyle.TextIndent = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Whether text wraps within the target's width.
        /// </summary>
        public bool WordWrap
        {
            // Returns false for an unsupported wrapped object, which cannot be told apart from a
            // real target with wrapping turned off.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.WordWrap;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.WordWrap;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.WordWrap;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.WordWrap;
                }
                return false;
            }
            // The boolean is written only when it differs, and for a sheet it is written to
            // DefaultStyle.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.WordWrap != value)
                    {
                        tempCell.WordWrap = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.WordWrap != value)
                        {
                            tempColumn.WordWrap = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.WordWrap != value)
                            {
                                tempRow.WordWrap = value;
                            }
                        }
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.WordWrap != value)
                            {
                                tempSheet.DefaultStyle.WordWrap = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Formatter that controls how values are displayed. It is an interface reference that may
        /// be null.
        /// </summary>
        public IFormatter Formatter
        {
            // Tried in the order Cell, Column, Row, Worksheet. The fallback is null.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.Formatter;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.Formatter;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.Formatter;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.Formatter;
                }
                return null;
            }
            // The != comparison on the interface type is a reference comparison, so only handing
            // over a different formatter instance causes a write.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.Formatter != value)
                    {
                        tempCell.Formatter = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.Formatter != value)
                        {
                            tempColumn.Formatter = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.Formatter != value)
                            {
                                tempRow.Formatter = value;
                            }
                        }
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.Formatter != value)
                            {
                                tempSheet.DefaultStyle.Formatter = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Data validation rule attached to the wrapped target.
        /// </summary>
        public DataValidator DataValidator
        {
            // Returns null for an unsupported wrapped object.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.DataValidator;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.DataValidator;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.DataValidator;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.DataValidator;
                }
                return null;
            }
            // A write happens only when the validator reference differs from the target's current
            // one. Passing null clears the validator only if one was set.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.DataValidator != value)
                    {
                        tempCell.DataValidator = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.DataValidator != value)
                        {
                            tempColumn.DataValidator = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.DataValidator != value)
                            {
                                tempRow.DataValidator = value;
                            }
                        }
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.DataValidator != value)
                            {
                                tempSheet.DefaultStyle.DataValidator = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Locked flag of the wrapped target, taken from DefaultStyle for a Worksheet.
        /// </summary>
        public bool Locked
        {
            // Returns false for an unsupported wrapped object, which looks the same as an unlocked
            // target.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.Locked;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.Locked;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.Locked;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.Locked;
                }
                return false;
            }
            // The flag is written only on a change, and only to the target whose cast succeeds.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.Locked != value)
                    {
                        tempCell.Locked = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.Locked != value)
                        {
                            tempColumn.Locked = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.Locked != value)
                            {
                                tempRow.Locked = value;
                            }
                        }
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.Locked != value)
                            {
                                tempSheet.DefaultStyle.Locked = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read-only. A cell counts as merged when it lies in any span, while a row or column
        /// counts only when a single span covers it edge to edge. A Worksheet or any other object
        /// always reports false.
        /// </summary>
        public bool IsMerged
        {
            // Each kind is sent to its own private check, because cells, columns and rows use
            // different merge rules.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return IsMergedCell(tempCell);
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return IsMergedColumn(tempColumn);
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return IsMergedRow(tempRow);
                }
                return false;
            }
        }


        /// <summary>
        /// Only a Cell carries a value here. The Column and Row branches return null just like the
        /// final fallback, so a null result does not show which kind was wrapped.
        /// </summary>
        public Object Value
        {
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.Value;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return null;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return null;
                }
                return null;
            }
            // Writes only to a Cell. Because both sides are typed object, != compares references,
            // so boxed numbers count as different even when their values are equal. Example: if
            // the cell holds a boxed 5 and a separately boxed 5 is assigned, the write still
            // happens.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.Value != value)
                    {
                        tempCell.Value = value;
                    }
                }
            }
        }

        /// <summary>
        /// Whether the target shrinks its text to fit the available space.
        /// </summary>
        public bool ShrinkToFit
        {
            // Returns false for an unsupported wrapped object.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.ShrinkToFit;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.ShrinkToFit;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.ShrinkToFit;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.ShrinkToFit;
                }
                return false;
            }
            // The flag is written only when it differs, and for a Worksheet it goes to
            // DefaultStyle.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.ShrinkToFit != value)
                    {
                        tempCell.ShrinkToFit = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.ShrinkToFit != value)
                        {
                            tempColumn.ShrinkToFit = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.ShrinkToFit != value)
                            {
                                tempRow.ShrinkToFit = value;
                            }
                        }
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.ShrinkToFit != value)
                            {
                                tempSheet.DefaultStyle.ShrinkToFit = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Underline flag of the wrapped target.
        /// </summary>
        public bool Underline
        {
            // Tried in the order Cell, Column, Row, Worksheet, with false as the fallback.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.Underline;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.Underline;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.Underline;
                }
               Worksheet tempSheet= _wrappedObject as Worksheet;
               if (tempSheet != null)
               {
                   return tempSheet.DefaultStyle.Underline;
               }
                return false;
            }
            // Only the target whose cast succeeds is written, and only when its flag differs.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.Underline != value)
                    {
                        tempCell.Underline = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.Underline != value)
                        {
                            tempColumn.Underline = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.Underline != value)
                            {
                                tempRow.Underline = value;
                            }
                        }
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.Underline != value)
                            {
                                tempSheet.DefaultStyle.Underline = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Strikethrough flag of the wrapped target.
        /// </summary>
        public bool Strikethrough
        {
            // An unsupported wrapped object reads as false.
            get
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    return tempCell.Strikethrough;
                }
                Column tempColumn = _wrappedObject as Column;
                if (tempColumn != null)
                {
                    return tempColumn.Strikethrough;
                }
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    return tempRow.Strikethrough;
                }
                Worksheet tempSheet = _wrappedObject as Worksheet;
                if (tempSheet != null)
                {
                    return tempSheet.DefaultStyle.Strikethrough;
                }
                return false;
            }
            // The same compare-before-write pattern as Underline is used, and for a Worksheet the
            // flag goes to DefaultStyle.
            set
            {
                Cell tempCell = _wrappedObject as Cell;
                if (tempCell != null)
                {
                    if (tempCell.Strikethrough != value)
                    {
                        tempCell.Strikethrough = value;
                    }
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        if (tempColumn.Strikethrough != value)
                        {
                            tempColumn.Strikethrough = value;
                        }
                    }
                    else
                    {
                        Row tempRow = _wrappedObject as Row;
                        if (tempRow != null)
                        {
                            if (tempRow.Strikethrough != value)
                            {
                                tempRow.Strikethrough = value;
                            }
                        }
                        Worksheet tempSheet= _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            if (tempSheet.DefaultStyle.Strikethrough != value)
                            {
                                tempSheet.DefaultStyle.Strikethrough= value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks the item up in the shared EditingContext on every access, keyed by the
        /// CurrentSpread type, with no caching. The as cast turns a missing entry, or one of
        /// another type, into null.
        /// </summary>
        private CurrentSpread CurrentSpreadItem
        {
            get
            {
                return EditingContext.Instance.Items.GetValue(typeof(CurrentSpread)) as CurrentSpread;
            }
        }

        /// <summary>
        /// Unwraps the control from the context item. Each read repeats the lookup, so a spread
        /// swapped into the context between two reads is picked up by the second read.
        /// </summary>
        private GcSpreadSheet CurrentSpread
        {
            get
            {
                CurrentSpread tempSpreadItem = CurrentSpreadItem;
                if (tempSpreadItem != null)
                {
                    return tempSpreadItem.Spread;
                }
                return null;
            }
        }

        /// <summary>
        /// A span greater than 1 on the cell itself settles the answer without consulting the
        /// sheet. Otherwise the active sheet is asked for a span at the cell's row and column
        /// indices, and a non-null range counts as merged.
        /// </summary>
        private bool IsMergedCell(Cell cell)
        {
            if (cell.RowSpan > 1 || cell.ColumnSpan > 1)
                return true;
            else
            {
                // Without a current spread or an active sheet, a cell whose own spans are both 1
                // is reported as not merged.
                if ((this.CurrentSpread != null) && (this.CurrentSpread.ActiveSheet != null))
                {
                    // The lookup uses the active sheet of the current spread together with the
                    // cell's row and column indices. It also catches a cell that lies inside a
                    // span that starts elsewhere.
                    CellRange spanCell = this.CurrentSpread.ActiveSheet.GetSpanCell(cell.Row.Index, cell.Column.Index);

                    if (spanCell == null)
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// A row counts as merged only when one span starts at column 0 on this very row and covers
        /// every column. Example: with 10 columns and a span of rows 3 to 5 across all 10 columns,
        /// row 3 is merged, but row 4 is not, because the span starts at row 3.
        /// </summary>
        private bool IsMergedRow(Row row)
        {
            if ((this.CurrentSpread != null) && (this.CurrentSpread.ActiveSheet != null))
            {
                // The span must cover exactly this many columns. A span covering 9 of 10 columns
                // does not count.
                int iColumnCount = this.CurrentSpread.ActiveSheet.ColumnCount;
                // Only the span found at column 0 is examined, so a span that covers the rest of
                // the row but not its first cell makes the result false.
                CellRange cellRange = this.CurrentSpread.ActiveSheet.GetSpanCell(row.Index, 0);
                if (cellRange == null)
                    return false;
                else if (cellRange.Column == 0 && cellRange.ColumnCount == iColumnCount && cellRange.Row == row.Index)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }
        /// <summary>
        /// A column counts as merged only when one span starts at row 0 in this column and covers
        /// every row. Example: with 100 rows and a span at column 2 covering rows 0 to 99, column 2
        /// is merged, but if that span covers columns 2 and 3, column 3 is not, because the span
        /// starts at column 2.
        /// </summary>
        private bool IsMergedColumn(Column column)
        {
            if ((this.CurrentSpread != null) && (this.CurrentSpread.ActiveSheet != null))
            {
                // The span's RowCount must equal the sheet's full row count, so a span that stops
                // one row short is not a merged column.
                int iRowCount = this.CurrentSpread.ActiveSheet.RowCount;
                // The probe is at row 0 of this column. Spans that leave the first row uncovered
                // are never found.
                CellRange spanCell = this.CurrentSpread.ActiveSheet.GetSpanCell(0, column.Index);
                if (spanCell == null)
                    return false;
                else if (spanCell.Column == column.Index && spanCell.Row == 0 && spanCell.RowCount == iRowCount)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Clears all four border sides of the wrapped target through its own reset methods. Here
        /// the casts are tried in the order Cell, Row, Column, Worksheet, and an unsupported object
        /// is left alone.
        /// </summary>
        public void ResetBorders()
        {
            Cell tempCell = _wrappedObject as Cell;
            if (tempCell != null)
            {
                tempCell.ResetBorderBottom();
                tempCell.ResetBorderLeft();
                tempCell.ResetBorderRight();
                tempCell.ResetBorderTop();
            }
            else
            {
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    tempRow.ResetBorderBottom();
                    tempRow.ResetBorderLeft();
                    tempRow.ResetBorderRight();
                    tempRow.ResetBorderTop();
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        tempColumn.ResetBorderBottom();
                        tempColumn.ResetBorderLeft();
                        tempColumn.ResetBorderRight();
                        tempColumn.ResetBorderTop();
                    }
                    else
                    {
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        // For a sheet, the borders are reset only when DefaultStyle is not null,
                        // and they are reset on that style rather than on individual cells.
                        if (tempSheet != null && tempSheet.DefaultStyle != null)
                        {
                            tempSheet.DefaultStyle.ResetBorderBottom();
                            tempSheet.DefaultStyle.ResetBorderLeft();
                            tempSheet.DefaultStyle.ResetBorderRight();
                            tempSheet.DefaultStyle.ResetBorderTop();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets both the foreground brush and the foreground theme color, so neither remains set
        /// on the target after the call.
        /// </summary>
        public void ResetForeground()
        {
            Cell tempCell = _wrappedObject as Cell;
            if (tempCell != null)
            {
                tempCell.ResetForeground();
                tempCell.ResetForegroundThemeColor();
            }
            else
            {
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    tempRow.ResetForeground();
                    tempRow.ResetForegroundThemeColor();
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        tempColumn.ResetForeground();
                        tempColumn.ResetForegroundThemeColor();
                    }
                    else
                    {
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        // The sheet branch checks that DefaultStyle is not null before it resets
                        // both foreground settings on it.
                        if (tempSheet != null && tempSheet.DefaultStyle != null)
                        {
                            tempSheet.DefaultStyle.ResetForeground();
                            tempSheet.DefaultStyle.ResetForegroundThemeColor();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets both the background brush and the background theme color, so no fill setting
        /// remains on the target after the call.
        /// </summary>
        public void ResetBackground()
        {
            Cell tempCell = _wrappedObject as Cell;
            if (tempCell != null)
            {
                tempCell.ResetBackground();
                tempCell.ResetBackgroundThemeColor();
            }
            else
            {
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    tempRow.ResetBackground();
                    tempRow.ResetBackgroundThemeColor();
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        tempColumn.ResetBackground();
                        tempColumn.ResetBackgroundThemeColor();
                    }
                    else
                    {
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        // For a Worksheet, both background settings are cleared on DefaultStyle,
                        // and only when that style is not null.
                        if (tempSheet != null&&tempSheet.DefaultStyle!=null)
                        {
                            tempSheet.DefaultStyle.ResetBackground();
                            tempSheet.DefaultStyle.ResetBackgroundThemeColor();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the target's horizontal alignment to the library default through its own reset
        /// method, trying Cell, Row, Column, Worksheet in that order.
        /// </summary>
        public void ResetHorizontalAlignment()
        {
            Cell tempCell = _wrappedObject as Cell;
            if (tempCell != null)
            {
                tempCell.ResetHorizontalAlignment();
            }
            else
            {
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    tempRow.ResetHorizontalAlignment();
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        tempColumn.ResetHorizontalAlignment();
                    }
                    else
                    {
                        // For a sheet, the reset is applied to its DefaultStyle.
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            tempSheet.DefaultStyle.ResetHorizontalAlignment();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the target's vertical alignment to the library default through its own reset
        /// method, using the same cast order as the other Reset methods.
        /// </summary>
        public void ResetVerticalAlignment()
        {
            Cell tempCell = _wrappedObject as Cell;
            if (tempCell != null)
            {
                tempCell.ResetVerticalAlignment();
            }
            else
            {
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    tempRow.ResetVerticalAlignment();
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        tempColumn.ResetVerticalAlignment();
                    }
                    else
                    {
                        // For a sheet, the DefaultStyle vertical alignment is reset.
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        if (tempSheet != null)
                        {
                            tempSheet.DefaultStyle.ResetVerticalAlignment();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the font size to the library default on the wrapped cell, row, column or sheet
        /// default style.
        /// </summary>
        public void ResetFontSize()
        {
            Cell tempCell = _wrappedObject as Cell;
            if (tempCell != null)
            {
                tempCell.ResetFontSize();
            }
            else
            {
                Row tempRow = _wrappedObject as Row;
                if (tempRow != null)
                {
                    tempRow.ResetFontSize();
                }
                else
                {
                    Column tempColumn = _wrappedObject as Column;
                    if (tempColumn != null)
                    {
                        tempColumn.ResetFontSize();
                    }
                    else
                    {
                        Worksheet tempSheet = _wrappedObject as Worksheet;
                        // The sheet's DefaultStyle is checked for null before the reset is called.
                        if (tempSheet != null && tempSheet.DefaultStyle != null)
                        {
                            tempSheet.DefaultStyle.ResetFontSize();
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// 初始化包装类
        /// </summary>
        /// <param name="wrappedObject">包装的Cell,Column,Row对象</param>
        public SpreadObject(Object wrappedObject)
        {
            // Stores the reference exactly as given, with no type check, so the type of the object
            // passed in decides which branch every member takes.
            _wrappedObject = wrappedObject;
        }
    }
}
