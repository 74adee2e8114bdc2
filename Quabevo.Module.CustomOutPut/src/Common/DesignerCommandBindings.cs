/*
 * Routed-command handlers for a spreadsheet designer. Each class passes a GcSpreadSheet to the
 * base binding, sets its designer command, always reports itself executable, and acts on the
 * active sheet's selections when run. Inserting appends as many columns as there are distinct
 * selected columns and shifts cells right. Deleting asks for confirmation, clears the selected
 * cells and shifts the rest left. The field command checks row tags to choose a data-area or
 * title-area dialog for the first selection. Formatting copies each set style property onto the
 * selection objects, merges or unmerges spans, then draws borders range by range. All handlers
 * except formatting return early when selections overlap.
 */
using GrapeCity.Windows.SpreadSheet.UI;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GrapeCity.Windows.SpreadSheet.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using Quabevo.Module.CustomOutPut.Views.CustomOutputView;
using Quabevo.Special.Theme.Views;
using Quabevo.Data.Entity;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.Module.CustomOutPut.Common
{
    /// <summary>
    /// 在当前格右插
    /// </summary>
    internal class InsertShiftCellsRightCommandBinding : SpreadCommandBindingBase
    {
        public InsertShiftCellsRightCommandBinding(GcSpreadSheet gcSpread)
            : base(gcSpread)
        {
            this.Command = DesignerCommands.InsertShiftCellsRight;
        }

        /// <summary>
        /// Always enabled; the handler itself stops on overlapping, null or empty selections.
        /// </summary>
        protected override void CanCommandExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Selections are sorted by right edge (Column + ColumnCount), largest first, so the range
        /// reaching furthest right is shifted before ranges to its left.
        /// </summary>
        protected override void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.ContainsOverlappingSelections())
            {
                return;
            }
            if (this.Selections == null || this.Selections.Count == 0) return;
            //为了保持数据一致性，必须先执行列变换，最后执行行数变换
            List<CellRange> cellRanges = this.Selections.OrderBy(item => item.Column + item.ColumnCount).Reverse().ToList();
            //用来记录已经通过AddColumns添加的列数，避免重复添加列
            HashSet<int> columnsHadAdded = new HashSet<int>();
            // Columns are appended only for column indexes not already counted by an earlier
            // range. Example: range B covers columns 3–7 and range A covers columns 2–4. B comes
            // first and adds 5 columns. A finds 3 and 4 already recorded and adds only 1, for
            // column 2.
            for (int i = 0; i < cellRanges.Count; i++)
            {
                CellRange cellRange = cellRanges[i];
                int addCount = 0;
                for (int x = 0; x < cellRange.ColumnCount; x++)
                {
                    if (!columnsHadAdded.Contains(cellRange.Column + x))
                    {
                        columnsHadAdded.Add(cellRange.Column + x);
                        addCount++;
                    }
                }
                // New columns go at the current end of the sheet, and ColumnCount is read again on
                // each pass, so the sheet grows cumulatively. A 10-column sheet with addCount 1
                // becomes 11 columns.
                this._gcSpreadp.ActiveSheet.AddColumns(this._gcSpreadp.ActiveSheet.ColumnCount, addCount);
                // Runs after AddColumns so the move sees the enlarged ColumnCount and has room at
                // the right edge.
                this.MoveCellRangeRight(cellRange);
            }
            // One redraw after all ranges have been shifted.
            this._gcSpreadp.InvalidateSheet();
        }

        /// <summary>
        /// Moves a block that starts at the range's first column to start just past the range.
        /// Example: with 11 columns and a range at Column 3, Count 2, the source is 8 columns wide.
        /// MoveTo moves 8 − 2 = 6 columns (3–8) to start at column 5, so they end at column 10.
        /// Columns 3–4 are then free for new content. Only the range's own rows are moved.
        /// </summary>
        private void MoveCellRangeRight(CellRange cellRange)
        {
            CellRange sourCellRange = new CellRange(cellRange.Row, cellRange.Column, cellRange.RowCount, this._gcSpreadp.ActiveSheet.ColumnCount - cellRange.Column);
            CellRange ecitCoRange = new CellRange(cellRange.Row, cellRange.Column + cellRange.ColumnCount, this._gcSpreadp.ActiveSheet.ColumnCount - cellRange.Column - cellRange.ColumnCount, (cellRange.ColumnCount));
            this._gcSpreadp.ActiveSheet.MoveTo(sourCellRange.Row, sourCellRange.Column, ecitCoRange.Row, ecitCoRange.Column, sourCellRange.RowCount, sourCellRange.ColumnCount - cellRange.ColumnCount, 
                (CopyToOption)507);
        }
    }

    /// <summary>
    /// Deletes the selected cells after the user confirms, then pulls the cells to the right of
    /// each range leftward over the gap. The sheet's column count is not changed.
    /// </summary>
    internal class DeleteShiftCellsLeftCommandBinding : SpreadCommandBindingBase
    {
        /// <summary>
        /// Used only as the owner window of the confirmation dialog.
        /// </summary>
        Window SelfView;
        public DeleteShiftCellsLeftCommandBinding(Window self,GcSpreadSheet gcSpread)
            : base(gcSpread)
        {
            this.SelfView = self;
            this.Command = DesignerCommands.DeleteShiftCellsLeft;
        }

        protected override void CanCommandExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        protected override void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.ContainsOverlappingSelections())
            {
                return;
            }
            string message = "确定要删除吗？如需恢复，请手动新增。";
            // Only a Cancel result stops the command; any other dialog result goes on to delete.
            if (MessageDialogView.ShowWarning(SelfView, message, MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
                return;
            // Ranges are handled from the largest starting column down, so each left shift happens
            // right of any range still waiting to be cleared.
            List<CellRange> cellRanges = this.Selections.OrderByDescending(item => item.Column).ToList();
            for (int i = 0; i < cellRanges.Count; i++)
            {
                CellRange cellRange = cellRanges[i];
                // The cast StorageType value chooses which kinds of stored cell data Clear removes
                // for the range.
                StorageType storageType = (StorageType)59;
                //清除Sheet中选择的数据.
                _gcSpreadp.ActiveSheet.Clear(cellRange.Row, cellRange.Column, cellRange.RowCount, cellRange.ColumnCount,
                     SheetArea.Cells, storageType);
                //向左移动单元格.
                this.MoveCellRangeLeft(cellRange);
            }
            this._gcSpreadp.InvalidateSheet();
            // The property grid is refreshed because the cleared cells no longer carry their
            // former values and settings.
            this.InvalidPropertyGrid();
        }

        /// <summary>
        /// Moves everything right of the range back to the range's first column over the range's
        /// rows. Example: with 10 columns and a range at Column 2, Count 3, the source is columns
        /// 5–9 (width 10 − 2 − 3 = 5). It moves to start at column 2, filling columns 2–6.
        /// </summary>
        private void MoveCellRangeLeft(CellRange cellRange)
        {
            CellRange sourCellRange = new CellRange(cellRange.Row, cellRange.Column + cellRange.ColumnCount, cellRange.RowCount, this._gcSpreadp.ActiveSheet.ColumnCount - cellRange.Column - cellRange.ColumnCount);
            CellRange ecitCoRange = new CellRange(cellRange.Row, cellRange.Column, cellRange.RowCount, this._gcSpreadp.ActiveSheet.ColumnCount - cellRange.Column - cellRange.ColumnCount);
            this._gcSpreadp.ActiveSheet.MoveTo(sourCellRange.Row, sourCellRange.Column, ecitCoRange.Row, ecitCoRange.Column, sourCellRange.RowCount, sourCellRange.ColumnCount, 
                (CopyToOption)507);
        }

    }

    /// <summary>
    /// 指标选择
    /// </summary>
    internal class ShowSystemFieldCommandBinding : SpreadCommandBindingBase
    {
        /// <summary>
        /// Owner window for the selection dialog.
        /// </summary>
        Window sWindow;
        /// <summary>
        /// Passed unchanged to the dialog so it can work with the given module type.
        /// </summary>
        ModuleType _moduleType;

        public ShowSystemFieldCommandBinding(Window self, GcSpreadSheet gcSpread,ModuleType moduleType)
            : base(gcSpread)
        {
            this._moduleType = moduleType;
            this.sWindow = self;
            this.Command = DesignerCommands.ShowSystemFieldDialog;
        }

        protected override void CanCommandExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        protected override void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.ContainsOverlappingSelections())
            {
                return;
            }

            //判断关键指标选择区域是标题区域还是数据区域,通过判断该列是否有数据区域的标记来判断该区域是不是标题区域
            CellRange selection = Selections[0];
            bool isDataArea = false;
            // Only the top row of the first selection is examined. If any cell in that row has a
            // string tag containing "*", the area counts as data; null and non-string tags are
            // skipped.
            for (int i = 0; i < this._gcSpreadp.ActiveSheet.ColumnCount; i++)
            {
                object tag = this._gcSpreadp.ActiveSheet.GetTag(selection.Row, i);
                if (tag == null || !(tag is string))
                    continue;
                string tagString = (string)tag;
                if (tagString.IndexOf("*") != -1)
                {
                    isDataArea = true;
                    break;
                }
            }
            //判断完毕，显示指标选择窗口
            if (isDataArea)
            {
                SystemFieldSelection winSelect = new SystemFieldSelection(TemplateAreaType.DataArea, _gcSpreadp, selection,this._moduleType);
                winSelect.Owner = sWindow;
                // The blur is applied before the modal ShowDialog and reset after it returns.
                // ShowDialog blocks until the dialog closes, so the effect lasts exactly as long
                // as the dialog.
                ViewManager.ApplyBlurEffect();
                winSelect.ShowDialog();
                ViewManager.ResetWindowEffect();
            }
            else
            {
                // With no "*" tag in the row, the same dialog opens in title-area mode.
                SystemFieldSelection winSelect = new SystemFieldSelection(TemplateAreaType.TitleArea, _gcSpreadp, selection,this._moduleType);
                winSelect.Owner = sWindow;
                ViewManager.ApplyBlurEffect();
                winSelect.ShowDialog();
                ViewManager.ResetWindowEffect();
            }
        }
    }

    #region 单元格样式
    /// <summary>
    /// 应用格式到单元格
    /// </summary>
    internal class FormatCellsCommandBinding : SpreadCommandBindingBase
    {
        public FormatCellsCommandBinding(GcSpreadSheet gcSpread)
            : base(gcSpread)
        {
            this.Command = DesignerCommands.FormatCells;
        }

        protected override void CanCommandExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// 处理格式化后的单元格
        /// </summary>
        private void SetBorder(FormatCellStyleInfo style, CellRange range)
        {
            // Does nothing when there is no active sheet or range.
            var sheet = this._gcSpreadp.ActiveSheet;
            if (sheet == null || range == null)
            {
                return;
            }

            // A negative Row or Column means the whole sheet in that direction. Example: Row −1
            // covers rows 0 to RowCount−1. Otherwise the end index is exclusive: Row 2 with
            // RowCount 3 covers rows 2–4.
            int rowStart = range.Row < 0 ? 0 : range.Row;
            int rowEnd = range.Row < 0 ? sheet.RowCount : range.Row + range.RowCount;
            int colStart = range.Column < 0 ? 0 : range.Column;
            int colEnd = range.Column < 0 ? sheet.ColumnCount : range.Column + range.ColumnCount;

            // Outer edges of the range take BorderTop, BorderBottom, BorderLeft and BorderRight.
            // Inner edges take BorderInsideH or BorderInsideV. A side that is set but null is
            // reset on the cell, and an unset side is left alone. Example: in a 2-row range, row
            // 0's bottom and row 1's top both take InsideH, so the shared line is written on both
            // cells. A single-row range uses the outer Top and Bottom for the same cells.
            for (int i = rowStart; i < rowEnd; ++i)
            {
                for (int j = colStart; j < colEnd; ++j)
                {
                    var cell = sheet.Cells[i, j];
                    if (i == rowStart)
                    {
                        if (style.IsBorderTopSet())
                        {
                            if (style.BorderTop == null)
                                cell.ResetBorderTop();
                            else
                                cell.BorderTop = Clone(style.BorderTop);
                        }
                    }
                    else
                    {
                        if (style.IsBorderInsideHSet())
                        {
                            if (style.BorderInsideH == null)
                                cell.ResetBorderTop();
                            else
                                cell.BorderTop = Clone(style.BorderInsideH);
                        }
                    }

                    if (i + 1 == rowEnd)
                    {
                        if (style.IsBorderBottomSet())
                        {
                            if (style.BorderBottom == null)
                                cell.ResetBorderBottom();
                            else
                                cell.BorderBottom = Clone(style.BorderBottom);
                        }
                    }
                    else
                    {
                        if (style.IsBorderInsideHSet())
                        {
                            if (style.BorderInsideH == null)
                                cell.ResetBorderBottom();
                            else
                                cell.BorderBottom = Clone(style.BorderInsideH);
                        }
                    }

                    if (j == colStart)
                    {
                        if (style.IsBorderLeftSet())
                        {
                            if (style.BorderLeft == null)
                                cell.ResetBorderLeft();
                            else
                                cell.BorderLeft = Clone(style.BorderLeft);
                        }
                    }
                    else
                    {
                        if (style.IsBorderInsideVSet())
                        {
                            if (style.BorderInsideV == null)
                                cell.ResetBorderLeft();
                            else
                                cell.BorderLeft = Clone(style.BorderInsideV);
                        }
                    }

                    if (j + 1 == colEnd)
                    {
                        if (style.IsBorderRightSet())
                        {
                            if (style.BorderRight == null)
                                cell.ResetBorderRight();
                            else
                                cell.BorderRight = Clone(style.BorderRight);
                        }
                    }
                    else
                    {
                        if (style.IsBorderInsideVSet())
                        {
                            if (style.BorderInsideV == null)
                                cell.ResetBorderRight();
                            else
                                cell.BorderRight = Clone(style.BorderInsideV);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each cell gets its own copy from BorderLine.Clone. A null input, or a clone that is not
        /// a BorderLine, yields null.
        /// </summary>
        private BorderLine Clone(BorderLine borderLine)
        {
            if (borderLine != null)
            {
                return borderLine.Clone() as BorderLine;
            }
            return null;
        }

        /// <summary>
        /// Only properties the style reports as set are applied. For background and foreground, a
        /// theme color wins over a plain brush, and a brush that is set but null resets the
        /// property.
        /// </summary>
        protected override void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The style arrives as the command parameter.
            FormatCellStyleInfo style = e.Parameter as FormatCellStyleInfo;
            var selections = GetSelectionObjects();

            foreach (var ns in selections)
            {
                if (style.IsBackgroundThemeColorSet())
                {
                    ns.BackgroundThemeColor = style.BackgroundThemeColor;
                }
                else if (style.IsBackgroundSet())
                {
                    if (style.Background == null)
                        ns.ResetBackground();
                    else
                        ns.Background = style.Background;
                }
                if (style.IsFontFamilySet())
                {
                    ns.FontFamily = style.FontFamily;
                }
                if (style.IsFontSizeSet())
                {
                    ns.FontSize = style.FontSize;
                }
                if (style.IsFontStyleSet())
                {
                    ns.FontStyle = style.FontStyle;
                }
                if (style.IsFontWeightSet())
                {
                    ns.FontWeight = style.FontWeight;
                }
                if (style.IsFontStretchSet())
                {
                    ns.FontStretch = style.FontStretch;
                }
                if (style.IsForegroundThemeColorSet())
                {
                    ns.ForegroundThemeColor = style.ForegroundThemeColor;
                }
                else if (style.IsForegroundSet())
                {
                    if (style.Foreground == null)
                        ns.ResetForeground();
                    else
                        ns.Foreground = style.Foreground;
                }
                // A non-empty format string is recorded once in the shared static
                // AddedCustomFormatItems list, skipping duplicates. The formatter is then assigned
                // even if null.
                if (style.IsFormatterSet())
                {
                    if (style.Formatter != null)
                    {
                        string strFormats = style.Formatter.FormatString;
                        if (!string.IsNullOrEmpty(strFormats) && !FormatCellStyleInfo.AddedCustomFormatItems.Contains(strFormats))
                        {
                            FormatCellStyleInfo.AddedCustomFormatItems.Add(strFormats);
                        }
                    }
                    ns.Formatter = style.Formatter;
                }
                if (style.IsHorizontalAlignmentSet())
                {
                    ns.HorizontalAlignment = style.HorizontalAlignment;
                }
                if (style.IsLockedSet())
                {
                    ns.Locked = style.Locked;
                }
                if (style.IsUnderlineSet())
                {
                    ns.Underline = style.Underline;
                }
                if (style.IsStrikethroughSet())
                {
                    ns.Strikethrough = style.Strikethrough;
                }
                if (style.IsTextIndentSet())
                {
                    ns.TextIndent = style.TextIndent;
                }
                if (style.IsVerticalAlignmentSet())
                {
                    ns.VerticalAlignment = style.VerticalAlignment;
                }
                if (style.IsWordWrapSet())
                {
                    ns.WordWrap = style.WordWrap;
                }
                // Merging works on the sheet's own Selections rather than on the selection object
                // ns. Each range is adjusted by SpreadUtility.FixRange and skipped when the result
                // fails IsValidRange.
                if (style.IsMergedCellSet())
                {
                    ReadOnlyCollection<CellRange> sels = this._gcSpreadp.ActiveSheet.Selections;
                    if (sels != null && sels.Count > 0)
                    {
                        if (style.IsMergedCell)
                        {
                            foreach (CellRange toMerge in sels)
                            {
                                CellRange range = toMerge;
                                CellRange adjustedRange = SpreadUtility.FixRange(_gcSpreadp.ActiveSheet, range);
                                if (adjustedRange.IsValidRange(_gcSpreadp.ActiveSheet))
                                    this._gcSpreadp.ActiveSheet.AddSpanCell(adjustedRange, SheetArea.Cells);
                                else
                                    continue;
                            }
                        }
                        else
                        {
                            // Unmerging removes the span anchored at the adjusted range's top-left
                            // cell.
                            foreach (CellRange removeMerge in sels)
                            {
                                CellRange range = removeMerge;
                                CellRange adjustedRange = SpreadUtility.FixRange(_gcSpreadp.ActiveSheet, range);
                                if (adjustedRange.IsValidRange(_gcSpreadp.ActiveSheet))
                                    this._gcSpreadp.ActiveSheet.RemoveSpanCell(adjustedRange.Row, adjustedRange.Column);
                                else
                                    continue;
                            }
                        }
                    }
                }
                // Shrink-to-fit is copied last, after any span changes for this selection object.
                if (style.IsShrikToFitSet())
                {
                    ns.ShrinkToFit = style.ShrikToFit;
                }
            }

            // Borders are applied after all other properties, once per selected range, so each
            // range's outer and inner edges follow its own bounds.
            var sheet = this._gcSpreadp.ActiveSheet;
            if (sheet != null && sheet.Selections.Count > 0)
            {
                foreach (var item in sheet.Selections)
                {
                    SetBorder(style, item);
                }
            }

            // The selected ranges and the property grid are refreshed so the new formatting shows.
            this.InvalidSelectionRanges();
            this.InvalidPropertyGrid();
        }
    }
    #endregion
}
