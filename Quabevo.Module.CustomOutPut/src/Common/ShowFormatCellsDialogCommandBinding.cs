/*
 * Opens a modal cell-format dialog for the current spreadsheet selection, prefilled with a
 * FormatCellStyleInfo that describes what the selection has in common. CommandExecuted gets the
 * selection objects from the base binding, stops in-place editing, builds the style, picks a
 * starting tab from the command parameter and shows a DialogWindow built on the stored window,
 * with a blur applied only while it is open. CreateFormatCellStyleInfo fills the style in two
 * passes: first the non-border properties, taken from one object through InitFormatCellStyle or
 * from agreement across several objects through AllIsEqual, then the borders, found by walking
 * every cell of the active sheet's selections and sorting each cell edge into an outer or inner
 * group. Both passes write to the same style object, so the border pass can replace borders that
 * the first pass copied.
 */
using System;
using System.Collections.Generic;
using GrapeCity.Windows.SpreadSheet.Data;
using System.Windows.Media;
using System.Windows;
using GrapeCity.Windows.SpreadSheet.UI;
using System.Windows.Input;
using Quabevo.Module.CustomOutPut.Views.CustomOutputView;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.Module.CustomOutPut.Common
{
    /// <summary>
    /// Command binding that opens the cell-format dialog prefilled with the style shared by every
    /// selected object.
    /// </summary>
    internal class ShowFormatCellsDialogCommandBinding : SpreadCommandBindingBase
    {
        /// <summary>
        /// Window handed to each DialogWindow this command creates; it is set once in the
        /// constructor and never reassigned.
        /// </summary>
        private Window _self;
        /// <summary>
        /// Passes the spreadsheet to the base binding, whose members (CurrentSpread, the
        /// active-sheet field, GetSelectionObjects) the execute path reads later.
        /// </summary>
        public ShowFormatCellsDialogCommandBinding(Window self, GcSpreadSheet SpreadSheet)
            : base(SpreadSheet)
        {
            _self = self;
            // Ties this binding to the designer's format-cells routed command, so
            // CanCommandExecute and CommandExecuted run when that command is raised.
            this.Command = DesignerCommands.ShowFormatCellsDialog;
        }

        /// <summary>
        /// Always enabled; an empty selection is handled inside CommandExecuted by returning early.
        /// </summary>
        protected override void CanCommandExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// The steps run in a fixed order: read the selection, end editing, build the style, build
        /// the control, choose the tab, then show the window modally, so the style reflects the
        /// sheet as it stands when the command fires.
        /// </summary>
        protected override void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The selection comes from the base binding; when it is null or empty the method
            // returns before any editing is stopped or any window is created.
            IList<SpreadObject> selectionObjects = this.GetSelectionObjects();
            if (selectionObjects == null || selectionObjects.Count == 0)
            {
                return;
            }
            ((SheetView)this.CurrentSpread.View).StopCellEditing(false);
            // The style is a fresh object built from the selection each time, so nothing from an
            // earlier opening of the dialog carries over.
            FormatCellStyleInfo style = CreateFormatCellStyleInfo(selectionObjects);
            // The control is created from the style, so every property the style leaves at its
            // default is what the dialog starts with.
            FormatCellsControl dialogControl = new FormatCellsControl(style);
            // The command parameter picks the starting tab; any other string or a non-string
            // parameter leaves the control's default view.
            var view = e.Parameter as string;
            switch (view)
            {
                // A string switch compares ordinally and case-sensitively, so a parameter of
                // "font" or " Font" matches no case and keeps the default view.
                case "Alignment":
                    dialogControl.SelectedView = dialogControl.AlignmentView;
                    break;
                case "Font":
                    dialogControl.SelectedView = dialogControl.FontView;
                    break;
                case "Border":
                    dialogControl.SelectedView = dialogControl.BorderView;
                    break;
            }
            // The stored window and the prepared control go into a new DialogWindow each time the
            // command runs; the window is not reused.
            DialogWindow window = new DialogWindow(_self)
            {
                Title = "设置单元格格式",
                DialogControl = dialogControl,
            };
            // The blur is applied only around the modal call, so it is reset once ShowDialog
            // returns.
            ViewManager.ApplyBlurEffect();
            // ShowDialog blocks until the dialog closes, so the effect reset on the next line runs
            // only after the user has finished with it.
            window.ShowDialog();
            ViewManager.ResetWindowEffect();
        }

        /// <summary>
        /// Builds the dialog's initial style: one object copies all its properties, several copy
        /// only the properties on which every object agrees, leaving the rest at their defaults to
        /// show as mixed.
        /// </summary>
        private FormatCellStyleInfo CreateFormatCellStyleInfo(IList<SpreadObject> selectionObjects)
        {
            // Every property this method does not assign keeps the default that
            // FormatCellStyleInfo gives it, which is how a mixed value reaches the dialog.
            FormatCellStyleInfo formatCellStyleInfo = new FormatCellStyleInfo();
            // With exactly one object there is nothing to compare, so every property is copied
            // directly.
            if (selectionObjects.Count == 1)
            {
                SpreadObject spreadObject = selectionObjects[0];
                // This copy includes the object's four borders, but the border pass below can
                // still overwrite them when the active sheet has selections.
                this.InitFormatCellStyle(spreadObject, formatCellStyleInfo);
            }
            else
            {
                // One list per compared property; each list is passed to AllIsEqual and, when it
                // agrees, its first entry becomes the style's value.
                List<Brush> backgrounds = new List<Brush>();
                List<Brush> foregrounds = new List<Brush>();
                List<string> backgroundThemeColors = new List<string>();
                List<string> foregroundThemeColors = new List<string>();
                List<bool> lockedValues = new List<bool>();
                List<System.Windows.Media.FontFamily> fontFamilies = new List<System.Windows.Media.FontFamily>();
                List<System.Windows.FontStyle> fontStyles = new List<System.Windows.FontStyle>();
                List<double> fontSizes = new List<double>();
                List<System.Windows.FontWeight> fontWeights = new List<System.Windows.FontWeight>();
                List<System.Windows.FontStretch> fontStretches = new List<System.Windows.FontStretch>();
                List<int> textIndents = new List<int>();
                List<CellHorizontalAlignment> horizontalAlignments = new List<CellHorizontalAlignment>();
                List<CellVerticalAlignment> verticalAlignments = new List<CellVerticalAlignment>();
                List<bool> wordWraps = new List<bool>();
                List<IFormatter> formatters = new List<IFormatter>();
                List<bool> mergedValues = new List<bool>();
                List<object> values = new List<object>();
                List<bool> shrinkToFitValues = new List<bool>();
                List<bool> underlines = new List<bool>();
                List<bool> strikethroughs = new List<bool>();
                // Each list gets exactly one entry per selected object, so every list has the same
                // count and index 0 is the first object's value.
                foreach (SpreadObject selectionObject in selectionObjects)
                {
                    backgrounds.Add(selectionObject.Background);
                    foregrounds.Add(selectionObject.Foreground);
                    backgroundThemeColors.Add(selectionObject.BackgroundThemeColor);
                    foregroundThemeColors.Add(selectionObject.ForegroundThemeColor);
                    lockedValues.Add(selectionObject.Locked);
                    fontFamilies.Add(selectionObject.FontFamily);
                    fontStyles.Add(selectionObject.FontStyle);
                    fontSizes.Add(selectionObject.FontSize);
                    fontStretches.Add(selectionObject.FontStretch);
                    fontWeights.Add(selectionObject.FontWeight);
                    textIndents.Add(selectionObject.TextIndent);
                    horizontalAlignments.Add(selectionObject.HorizontalAlignment);
                    verticalAlignments.Add(selectionObject.VerticalAlignment);
                    wordWraps.Add(selectionObject.WordWrap);
                    formatters.Add(selectionObject.Formatter);
                    mergedValues.Add(selectionObject.IsMerged);
                    values.Add(selectionObject.Value);
                    shrinkToFitValues.Add(selectionObject.ShrinkToFit);
                    underlines.Add(selectionObject.Underline);
                    strikethroughs.Add(selectionObject.Strikethrough);
                }
                // Example: three objects with backgrounds A, A, B make AllIsEqual return false at
                // the third entry, so Background stays at its default.
                if (this.AllIsEqual<Brush>(backgrounds))
                {
                    // Index 0 serves as the shared value because AllIsEqual has just confirmed
                    // every entry equals it.
                    formatCellStyleInfo.Background = backgrounds[0];
                }
                if (this.AllIsEqual<Brush>(foregrounds))
                {
                    formatCellStyleInfo.Foreground = foregrounds[0];
                }
                // A shared null theme colour is skipped, so the style keeps its own default
                // instead of being overwritten with null.
                if (this.AllIsEqual<string>(backgroundThemeColors) && backgroundThemeColors[0] != null)
                {
                    formatCellStyleInfo.BackgroundThemeColor = backgroundThemeColors[0];
                }
                if (this.AllIsEqual<string>(foregroundThemeColors) && foregroundThemeColors[0] != null)
                {
                    formatCellStyleInfo.ForegroundThemeColor = foregroundThemeColors[0];
                }
                // Unlike the theme colours, a formatter that is null on every object is copied, so
                // the style's Formatter becomes null.
                if (this.AllIsEqual<IFormatter>(formatters))
                {
                    formatCellStyleInfo.Formatter = formatters[0];
                }
                if (this.AllIsEqual<System.Windows.Media.FontFamily>(fontFamilies))
                {
                    formatCellStyleInfo.FontFamily = fontFamilies[0];
                }
                // Boxed doubles are compared exactly through object.Equals: 11 and 11 agree, 11
                // and 11.0000001 do not.
                if (this.AllIsEqual<double>(fontSizes))
                {
                    formatCellStyleInfo.FontSize = fontSizes[0];
                }
                if (this.AllIsEqual<System.Windows.FontStyle>(fontStyles))
                {
                    formatCellStyleInfo.FontStyle = fontStyles[0];
                }
                if (this.AllIsEqual<System.Windows.FontWeight>(fontWeights))
                {
                    formatCellStyleInfo.FontWeight = fontWeights[0];
                }
                if (this.AllIsEqual<System.Windows.FontStretch>(fontStretches))
                {
                    formatCellStyleInfo.FontStretch = fontStretches[0];
                }
                // Each bool list agrees only when every object gives the same value; one true
                // among falses leaves the default.
                if (this.AllIsEqual<bool>(lockedValues))
                {
                    formatCellStyleInfo.Locked = lockedValues[0];
                }
                if (this.AllIsEqual<bool>(wordWraps))
                {
                    formatCellStyleInfo.WordWrap = wordWraps[0];
                }
                // Merge state is shown only when all objects agree and the sheet selections
                // contain no spans.
                if (this.AllIsEqual<bool>(mergedValues) && !SpreadUtility.HasSpans(this._gcSpreadp.ActiveSheet.SpanModel, this._gcSpreadp.ActiveSheet.Selections))
                {
                    // Only reached when the span check passes, so a selection containing spans
                    // never prefills the merge state here.
                    formatCellStyleInfo.IsMergedCell = mergedValues[0];
                }
                if (this.AllIsEqual<int>(textIndents))
                {
                    formatCellStyleInfo.TextIndent = textIndents[0];
                }
                if (this.AllIsEqual<CellHorizontalAlignment>(horizontalAlignments))
                {
                    formatCellStyleInfo.HorizontalAlignment = horizontalAlignments[0];
                }
                if (this.AllIsEqual<CellVerticalAlignment>(verticalAlignments))
                {
                    formatCellStyleInfo.VerticalAlignment = verticalAlignments[0];
                }
                // Values are compared with object.Equals on their runtime types, so an int 1 and a
                // double 1.0 count as different and Value stays at its default.
                if (this.AllIsEqual<object>(values))
                {
                    formatCellStyleInfo.Value = values[0];
                }
                if (this.AllIsEqual<bool>(shrinkToFitValues))
                {
                    // The style property is written with the spelling it has on
                    // FormatCellStyleInfo.
                    formatCellStyleInfo.ShrikToFit = shrinkToFitValues[0];
                }
                if (this.AllIsEqual<bool>(underlines))
                {
                    formatCellStyleInfo.Underline = underlines[0];
                }
                if (this.AllIsEqual<bool>(strikethroughs))
                {
                    formatCellStyleInfo.Strikethrough = strikethroughs[0];
                }
            }
            // Borders are gathered per cell from the sheet selections, separately from the
            // per-object style above.
            Worksheet activeSheet = this._gcSpreadp.ActiveSheet;
            // When there is no active sheet or no selection, this pass is skipped and the borders
            // keep whatever the first pass left.
            if (activeSheet != null && activeSheet.Selections.Count > 0)
            {
                // Outer edges go into top, bottom, left and right; edges between cells of the same
                // range go into the two inside lists.
                List<BorderLine> topBorders = new List<BorderLine>();
                List<BorderLine> bottomBorders = new List<BorderLine>();
                List<BorderLine> leftBorders = new List<BorderLine>();
                List<BorderLine> rightBorders = new List<BorderLine>();
                List<BorderLine> insideVBorders = new List<BorderLine>();
                List<BorderLine> insideHBorders = new List<BorderLine>();
                // Each range is walked on its own with its own bounds, so outer edges are judged
                // per range, and a cell lying in two overlapping ranges adds its edges twice.
                foreach (CellRange cellRange in activeSheet.Selections)
                {
                    // A negative Row or Column marks a whole-column or whole-row selection, so the
                    // range widens to the full sheet extent. Example: Row -1 on a 50-row sheet
                    // scans rows 0 to 49.
                    int rowStart = (cellRange.Row < 0) ? 0 : cellRange.Row;
                    int rowEnd = (cellRange.Row < 0) ? activeSheet.RowCount : (cellRange.Row + cellRange.RowCount);
                    int colStart = (cellRange.Column < 0) ? 0 : cellRange.Column;
                    int colEnd = (cellRange.Column < 0) ? activeSheet.ColumnCount : (cellRange.Column + cellRange.ColumnCount);
                    // rowEnd and colEnd are exclusive bounds, so the last row is rowEnd - 1 and the last
                    // column is colEnd - 1.
                    for (int i = rowStart; i < rowEnd; i++)
                    {
                        // Row-major scan over the range using the exclusive bounds computed above.
                        for (int j = colStart; j < colEnd; j++)
                        {
                            // The result decides three cases: no span (plain cell), the span's
                            // top-left anchor (the whole block counted once), or any other cell of
                            // a span (skipped).
                            CellRange spanCell = activeSheet.GetSpanCell(i, j);
                            if (spanCell == null)
                            {
                                // A plain cell contributes all four of its own edges, each sorted
                                // by its position within the range.
                                Cell cell = activeSheet.Cells[i, j];
                                // Top edges on the first row count as the outer top border; every
                                // other top edge is an inner horizontal line.
                                if (i == rowStart)
                                {
                                    topBorders.Add(cell.BorderTop);
                                }
                                else
                                {
                                    insideHBorders.Add(cell.BorderTop);
                                }
                                // Example: rowStart 2 and rowEnd 5 cover rows 2, 3 and 4; only row
                                // 4 satisfies i + 1 == rowEnd, so only its bottom edges count as
                                // the outer bottom.
                                if (i + 1 == rowEnd)
                                {
                                    bottomBorders.Add(cell.BorderBottom);
                                }
                                else
                                {
                                    // A shared line is recorded from both sides: a cell's bottom
                                    // and the top of the cell beneath it both go into
                                    // insideHBorders, so both must match for the inner line to
                                    // prefill.
                                    insideHBorders.Add(cell.BorderBottom);
                                }
                                // Edges on the outer columns count as left or right borders; the
                                // rest are inner vertical lines.
                                if (j == colStart)
                                {
                                    leftBorders.Add(cell.BorderLeft);
                                }
                                else
                                {
                                    insideVBorders.Add(cell.BorderLeft);
                                }
                                // In a one-column range j equals colStart and j + 1 equals colEnd
                                // at once, so both side edges are outer and insideVBorders stays
                                // empty.
                                if (j + 1 == colEnd)
                                {
                                    rightBorders.Add(cell.BorderRight);
                                }
                                else
                                {
                                    insideVBorders.Add(cell.BorderRight);
                                }
                            }
                            else if (spanCell.Row == i && spanCell.Column == j)
                            {
                                // The block is read through its anchor cell, and its far edges are
                                // judged by the block's extent rather than by the anchor's own row
                                // and column.
                                Cell spanAnchorCell = activeSheet.Cells[spanCell.Row, spanCell.Column];
                                // A block whose anchor lies outside this range is never visited,
                                // because the anchor test only matches positions the loops reach,
                                // so such a block adds no edges.
                                if (spanCell.Row == rowStart)
                                {
                                    topBorders.Add(spanAnchorCell.BorderTop);
                                }
                                else
                                {
                                    insideHBorders.Add(spanAnchorCell.BorderTop);
                                }
                                // Example: a span starting at row 2 with RowCount 3 ends at 5,
                                // which matches rowEnd = 5 only when the block reaches the bottom of
                                // the selection.
                                if (spanCell.Row + spanCell.RowCount == rowEnd)
                                {
                                    bottomBorders.Add(spanAnchorCell.BorderBottom);
                                }
                                else
                                {
                                    insideHBorders.Add(spanAnchorCell.BorderBottom);
                                }
                                if (spanCell.Column == colStart)
                                {
                                    leftBorders.Add(spanAnchorCell.BorderLeft);
                                }
                                else
                                {
                                    insideVBorders.Add(spanAnchorCell.BorderLeft);
                                }
                                // Example: a block at column 1 with ColumnCount 3 ends at 4, so
                                // its right edge is outer only when colEnd is 4.
                                if (spanCell.Column + spanCell.ColumnCount == colEnd)
                                {
                                    rightBorders.Add(spanAnchorCell.BorderRight);
                                }
                                else
                                {
                                    insideVBorders.Add(spanAnchorCell.BorderRight);
                                }
                            }
                        }
                    }
                }
                // An edge is prefilled only when all gathered lines are equal and not null.
                if (this.AllIsEqual<BorderLine>(bottomBorders) && bottomBorders[0] != null)
                {
                    // These assignments replace any border copied by InitFormatCellStyle in the
                    // single-object case; an edge whose gathered lines disagree keeps that earlier
                    // value instead.
                    formatCellStyleInfo.BorderBottom = bottomBorders[0];
                }
                if (this.AllIsEqual<BorderLine>(topBorders) && topBorders[0] != null)
                {
                    formatCellStyleInfo.BorderTop = topBorders[0];
                }
                if (this.AllIsEqual<BorderLine>(leftBorders) && leftBorders[0] != null)
                {
                    formatCellStyleInfo.BorderLeft = leftBorders[0];
                }
                if (this.AllIsEqual<BorderLine>(rightBorders) && rightBorders[0] != null)
                {
                    formatCellStyleInfo.BorderRight = rightBorders[0];
                }
                // Inner lines exist only when the selection holds more than one row or column.
                // Setting RowCount or ColumnCount to 2 presumably makes the dialog show the inner
                // horizontal or vertical border choice.
                if (insideHBorders.Count > 0)
                {
                    // The count check comes first because AllIsEqual reads index 0; a one-row
                    // range adds nothing to insideHBorders, so this block is skipped.
                    if (this.AllIsEqual<BorderLine>(insideHBorders) && insideHBorders[0] != null)
                    {
                        formatCellStyleInfo.BorderInsideH = insideHBorders[0];
                    }
                    formatCellStyleInfo.RowCount = 2;
                }
                if (insideVBorders.Count > 0)
                {
                    if (this.AllIsEqual<BorderLine>(insideVBorders) && insideVBorders[0] != null)
                    {
                        formatCellStyleInfo.BorderInsideV = insideVBorders[0];
                    }
                    formatCellStyleInfo.ColumnCount = 2;
                }
            }
            // The caller hands this style straight to FormatCellsControl.
            return formatCellStyleInfo;
        }

        /// <summary>
        /// Uses object.Equals, so two nulls count as equal. A single item always matches; a null
        /// list returns false. An empty list would reach list[0] and throw.
        /// </summary>
        private bool AllIsEqual<T>(IList<T> list)
        {
            // A null list returns false, which callers treat the same as a disagreement.
            if (list != null)
            {
                // A single entry needs no comparison and always agrees.
                if (list.Count == 1)
                {
                    return true;
                }
                // The first entry is the reference; the loop also compares it with itself, which
                // always matches.
                T first = list[0];
                foreach (T item in list)
                {
                    // object.Equals treats two nulls as equal and a null paired with a non-null as
                    // unequal; example: [A, null, A] returns false at the second entry.
                    if (!object.Equals(item, first))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies every property of one object. Theme colours are set only when non-null.
        /// </summary>
        private void InitFormatCellStyle(SpreadObject spreadObject, FormatCellStyleInfo style)
        {
            // If either argument is null the method does nothing, so the style keeps its defaults.
            if (spreadObject != null && style != null)
            {
                // Background is copied even when it is null, whereas the theme colours below are
                // copied only when set.
                style.Background = spreadObject.Background;
                if (spreadObject.BackgroundThemeColor != null)
                {
                    style.BackgroundThemeColor = spreadObject.BackgroundThemeColor;
                }
                // All four borders are copied here; CreateFormatCellStyleInfo may replace them
                // afterwards from the cell-by-cell scan.
                style.BorderBottom = spreadObject.BorderBottom;
                style.BorderLeft = spreadObject.BorderLeft;
                style.BorderRight = spreadObject.BorderRight;
                style.BorderTop = spreadObject.BorderTop;
                style.FontFamily = spreadObject.FontFamily;
                style.FontSize = spreadObject.FontSize;
                style.FontStyle = spreadObject.FontStyle;
                style.FontWeight = spreadObject.FontWeight;
                style.FontStretch = spreadObject.FontStretch;
                style.Foreground = spreadObject.Foreground;
                if (spreadObject.ForegroundThemeColor != null)
                {
                    style.ForegroundThemeColor = spreadObject.ForegroundThemeColor;
                }
                style.Formatter = spreadObject.Formatter;
                // The value is copied as is; no agreement check applies with a single object.
                style.Value = spreadObject.Value;
                style.HorizontalAlignment = spreadObject.HorizontalAlignment;
                style.VerticalAlignment = spreadObject.VerticalAlignment;
                style.TextIndent = spreadObject.TextIndent;
                style.Locked = spreadObject.Locked;
                style.WordWrap = spreadObject.WordWrap;
                style.ShrikToFit = spreadObject.ShrinkToFit;
                style.Underline = spreadObject.Underline;
                style.Strikethrough = spreadObject.Strikethrough;
                // For a whole-sheet object, the sheet counts as merged only when the span at 0,0
                // covers every row and column. Otherwise IsMergedCell keeps its default.
                if (spreadObject.WrappedObject is Worksheet)
                {
                    Worksheet worksheet = spreadObject.WrappedObject as Worksheet;
                    // A sheet with no spans at all is explicitly marked as not merged.
                    if (worksheet.SpanModel.IsEmpty())
                    {
                        style.IsMergedCell = false;
                    }
                    else
                    {
                        // Example: on a 100-row, 26-column sheet, a span at 0,0 of 100 rows and 26
                        // columns marks the sheet merged; one of 99 rows leaves IsMergedCell at
                        // its default.
                        CellRange spanCell = worksheet.GetSpanCell(0, 0);
                        if (spanCell != null && spanCell.RowCount == worksheet.RowCount && spanCell.ColumnCount == worksheet.ColumnCount)
                        {
                            style.IsMergedCell = true;
                        }
                    }
                }
                else
                {
                    // Any object that does not wrap a Worksheet reports its merge state directly
                    // through IsMerged.
                    style.IsMergedCell = spreadObject.IsMerged;
                }
            }
        }
    }
}
