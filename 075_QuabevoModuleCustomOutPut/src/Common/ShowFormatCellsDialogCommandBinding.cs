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
        private Window _self;
        public ShowFormatCellsDialogCommandBinding(Window self, GcSpreadSheet SpreadSheet)
            : base(SpreadSheet)
        {
            _self = self;
            this.Command = DesignerCommands.ShowFormatCellsDialog;
        }

        /// <summary>
        /// Always enabled; an empty selection is handled inside CommandExecuted by returning early.
        /// </summary>
        protected override void CanCommandExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        protected override void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IList<SpreadObject> selectionObjects = this.GetSelectionObjects();
            if (selectionObjects == null || selectionObjects.Count == 0)
            {
                return;
            }
            ((SheetView)this.CurrentSpread.View).StopCellEditing(false);
            FormatCellStyleInfo style = CreateFormatCellStyleInfo(selectionObjects);
            FormatCellsControl dialogControl = new FormatCellsControl(style);
            // The command parameter picks the starting tab; any other string or a non-string
            // parameter leaves the control's default view.
            var view = e.Parameter as string;
            switch (view)
            {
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
            DialogWindow window = new DialogWindow(_self)
            {
                Title = "设置单元格格式",
                DialogControl = dialogControl,
            };
            // The blur is applied only around the modal call, so it is reset once ShowDialog
            // returns.
            ViewManager.ApplyBlurEffect();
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
            FormatCellStyleInfo formatCellStyleInfo = new FormatCellStyleInfo();
            if (selectionObjects.Count == 1)
            {
                SpreadObject spreadObject = selectionObjects[0];
                this.InitFormatCellStyle(spreadObject, formatCellStyleInfo);
            }
            else
            {
                List<Brush> list = new List<Brush>();
                List<Brush> list2 = new List<Brush>();
                List<string> list3 = new List<string>();
                List<string> list4 = new List<string>();
                List<bool> list5 = new List<bool>();
                List<System.Windows.Media.FontFamily> list6 = new List<System.Windows.Media.FontFamily>();
                List<System.Windows.FontStyle> list7 = new List<System.Windows.FontStyle>();
                List<double> list8 = new List<double>();
                List<System.Windows.FontWeight> list9 = new List<System.Windows.FontWeight>();
                List<System.Windows.FontStretch> list10 = new List<System.Windows.FontStretch>();
                List<int> list11 = new List<int>();
                List<CellHorizontalAlignment> list12 = new List<CellHorizontalAlignment>();
                List<CellVerticalAlignment> list13 = new List<CellVerticalAlignment>();
                List<bool> list14 = new List<bool>();
                List<IFormatter> list15 = new List<IFormatter>();
                List<bool> list16 = new List<bool>();
                List<object> list17 = new List<object>();
                List<bool> list18 = new List<bool>();
                List<bool> list19 = new List<bool>();
                List<bool> list20 = new List<bool>();
                // Each list gets exactly one entry per selected object, so every list has the same
                // count and index 0 is the first object's value.
                foreach (SpreadObject spreadObject2 in selectionObjects)
                {
                    list.Add(spreadObject2.Background);
                    list2.Add(spreadObject2.Foreground);
                    list3.Add(spreadObject2.BackgroundThemeColor);
                    list4.Add(spreadObject2.ForegroundThemeColor);
                    list5.Add(spreadObject2.Locked);
                    list6.Add(spreadObject2.FontFamily);
                    list7.Add(spreadObject2.FontStyle);
                    list8.Add(spreadObject2.FontSize);
                    list10.Add(spreadObject2.FontStretch);
                    list9.Add(spreadObject2.FontWeight);
                    list11.Add(spreadObject2.TextIndent);
                    list12.Add(spreadObject2.HorizontalAlignment);
                    list13.Add(spreadObject2.VerticalAlignment);
                    list14.Add(spreadObject2.WordWrap);
                    list15.Add(spreadObject2.Formatter);
                    list16.Add(spreadObject2.IsMerged);
                    list17.Add(spreadObject2.Value);
                    list18.Add(spreadObject2.ShrinkToFit);
                    list19.Add(spreadObject2.Underline);
                    list20.Add(spreadObject2.Strikethrough);
                }
                if (this.AllIsEqual<Brush>(list))
                {
                    formatCellStyleInfo.Background = list[0];
                }
                if (this.AllIsEqual<Brush>(list2))
                {
                    formatCellStyleInfo.Foreground = list2[0];
                }
                // A shared null theme colour is skipped, so the style keeps its own default
                // instead of being overwritten with null.
                if (this.AllIsEqual<string>(list3) && list3[0] != null)
                {
                    formatCellStyleInfo.BackgroundThemeColor = list3[0];
                }
                if (this.AllIsEqual<string>(list4) && list4[0] != null)
                {
                    formatCellStyleInfo.ForegroundThemeColor = list4[0];
                }
                if (this.AllIsEqual<IFormatter>(list15))
                {
                    formatCellStyleInfo.Formatter = list15[0];
                }
                if (this.AllIsEqual<System.Windows.Media.FontFamily>(list6))
                {
                    formatCellStyleInfo.FontFamily = list6[0];
                }
                if (this.AllIsEqual<double>(list8))
                {
                    formatCellStyleInfo.FontSize = list8[0];
                }
                if (this.AllIsEqual<System.Windows.FontStyle>(list7))
                {
                    formatCellStyleInfo.FontStyle = list7[0];
                }
                if (this.AllIsEqual<System.Windows.FontWeight>(list9))
                {
                    formatCellStyleInfo.FontWeight = list9[0];
                }
                if (this.AllIsEqual<System.Windows.FontStretch>(list10))
                {
                    formatCellStyleInfo.FontStretch = list10[0];
                }
                if (this.AllIsEqual<bool>(list5))
                {
                    formatCellStyleInfo.Locked = list5[0];
                }
                if (this.AllIsEqual<bool>(list14))
                {
                    formatCellStyleInfo.WordWrap = list14[0];
                }
                // Merge state is shown only when all objects agree and the sheet selections
                // contain no spans.
                if (this.AllIsEqual<bool>(list16) && !SpreadUtility.HasSpans(this._gcSpreadp.ActiveSheet.SpanModel, this._gcSpreadp.ActiveSheet.Selections))
                {
                    formatCellStyleInfo.IsMergedCell = list16[0];
                }
                if (this.AllIsEqual<int>(list11))
                {
                    formatCellStyleInfo.TextIndent = list11[0];
                }
                if (this.AllIsEqual<CellHorizontalAlignment>(list12))
                {
                    formatCellStyleInfo.HorizontalAlignment = list12[0];
                }
                if (this.AllIsEqual<CellVerticalAlignment>(list13))
                {
                    formatCellStyleInfo.VerticalAlignment = list13[0];
                }
                if (this.AllIsEqual<object>(list17))
                {
                    formatCellStyleInfo.Value = list17[0];
                }
                if (this.AllIsEqual<bool>(list18))
                {
                    formatCellStyleInfo.ShrikToFit = list18[0];
                }
                if (this.AllIsEqual<bool>(list19))
                {
                    formatCellStyleInfo.Underline = list19[0];
                }
                if (this.AllIsEqual<bool>(list20))
                {
                    formatCellStyleInfo.Strikethrough = list20[0];
                }
            }
            // Borders are gathered per cell from the sheet selections, separately from the
            // per-object style above.
            Worksheet activeSheet = this._gcSpreadp.ActiveSheet;
            if (activeSheet != null && activeSheet.Selections.Count > 0)
            {
                List<BorderLine> list21 = new List<BorderLine>();
                List<BorderLine> list22 = new List<BorderLine>();
                List<BorderLine> list23 = new List<BorderLine>();
                List<BorderLine> list24 = new List<BorderLine>();
                List<BorderLine> list25 = new List<BorderLine>();
                List<BorderLine> list26 = new List<BorderLine>();
                foreach (CellRange cellRange in activeSheet.Selections)
                {
                    // A negative Row or Column marks a whole-column or whole-row selection, so the
                    // range widens to the full sheet extent. Example: Row -1 on a 50-row sheet
                    // scans rows 0 to 49.
                    int num = (cellRange.Row < 0) ? 0 : cellRange.Row;
                    int num2 = (cellRange.Row < 0) ? activeSheet.RowCount : (cellRange.Row + cellRange.RowCount);
                    int num3 = (cellRange.Column < 0) ? 0 : cellRange.Column;
                    int num4 = (cellRange.Column < 0) ? activeSheet.ColumnCount : (cellRange.Column + cellRange.ColumnCount);
                    // num2 and num4 are exclusive bounds, so the last row is num2 - 1 and the last
                    // column is num4 - 1.
                    for (int i = num; i < num2; i++)
                    {
                        for (int j = num3; j < num4; j++)
                        {
                            CellRange spanCell = activeSheet.GetSpanCell(i, j);
                            if (spanCell == null)
                            {
                                Cell cell = activeSheet.Cells[i, j];
                                // Top edges on the first row count as the outer top border; every
                                // other top edge is an inner horizontal line.
                                if (i == num)
                                {
                                    list21.Add(cell.BorderTop);
                                }
                                else
                                {
                                    list26.Add(cell.BorderTop);
                                }
                                if (i + 1 == num2)
                                {
                                    list22.Add(cell.BorderBottom);
                                }
                                else
                                {
                                    list26.Add(cell.BorderBottom);
                                }
                                // Edges on the outer columns count as left or right borders; the
                                // rest are inner vertical lines.
                                if (j == num3)
                                {
                                    list23.Add(cell.BorderLeft);
                                }
                                else
                                {
                                    list25.Add(cell.BorderLeft);
                                }
                                if (j + 1 == num4)
                                {
                                    list24.Add(cell.BorderRight);
                                }
                                else
                                {
                                    list25.Add(cell.BorderRight);
                                }
                            }
                            else if (spanCell.Row == i && spanCell.Column == j)
                            {
                                Cell cell2 = activeSheet.Cells[spanCell.Row, spanCell.Column];
                                if (spanCell.Row == num)
                                {
                                    list21.Add(cell2.BorderTop);
                                }
                                else
                                {
                                    list26.Add(cell2.BorderTop);
                                }
                                // Example: a span starting at row 2 with RowCount 3 ends at 5,
                                // which matches num2 = 5 only when the block reaches the bottom of
                                // the selection.
                                if (spanCell.Row + spanCell.RowCount == num2)
                                {
                                    list22.Add(cell2.BorderBottom);
                                }
                                else
                                {
                                    list26.Add(cell2.BorderBottom);
                                }
                                if (spanCell.Column == num3)
                                {
                                    list23.Add(cell2.BorderLeft);
                                }
                                else
                                {
                                    list25.Add(cell2.BorderLeft);
                                }
                                if (spanCell.Column + spanCell.ColumnCount == num4)
                                {
                                    list24.Add(cell2.BorderRight);
                                }
                                else
                                {
                                    list25.Add(cell2.BorderRight);
                                }
                            }
                        }
                    }
                }
                // An edge is prefilled only when all gathered lines are equal and not null.
                if (this.AllIsEqual<BorderLine>(list22) && list22[0] != null)
                {
                    formatCellStyleInfo.BorderBottom = list22[0];
                }
                if (this.AllIsEqual<BorderLine>(list21) && list21[0] != null)
                {
                    formatCellStyleInfo.BorderTop = list21[0];
                }
                if (this.AllIsEqual<BorderLine>(list23) && list23[0] != null)
                {
                    formatCellStyleInfo.BorderLeft = list23[0];
                }
                if (this.AllIsEqual<BorderLine>(list24) && list24[0] != null)
                {
                    formatCellStyleInfo.BorderRight = list24[0];
                }
                // Inner lines exist only when the selection holds more than one row or column.
                // Setting RowCount or ColumnCount to 2 presumably makes the dialog show the inner
                // horizontal or vertical border choice.
                if (list26.Count > 0)
                {
                    if (this.AllIsEqual<BorderLine>(list26) && list26[0] != null)
                    {
                        formatCellStyleInfo.BorderInsideH = list26[0];
                    }
                    formatCellStyleInfo.RowCount = 2;
                }
                if (list25.Count > 0)
                {
                    if (this.AllIsEqual<BorderLine>(list25) && list25[0] != null)
                    {
                        formatCellStyleInfo.BorderInsideV = list25[0];
                    }
                    formatCellStyleInfo.ColumnCount = 2;
                }
            }
            return formatCellStyleInfo;
        }

        /// <summary>
        /// Uses object.Equals, so two nulls count as equal. A single item always matches; a null
        /// list returns false. An empty list would reach list[0] and throw.
        /// </summary>
        private bool AllIsEqual<T>(IList<T> list)
        {
            bool flag = list != null;
            bool result;
            if (flag)
            {
                bool flag2 = list.Count == 1;
                if (flag2)
                {
                    result = true;
                    return result;
                }
                T t = list[0];
                foreach (T t2 in list)
                {
                    bool flag3 = !object.Equals(t2, t);
                    if (flag3)
                    {
                        result = false;
                        return result;
                    }
                }
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Copies every property of one object. Theme colours are set only when non-null.
        /// </summary>
        private void InitFormatCellStyle(SpreadObject spreadObject, FormatCellStyleInfo style)
        {
            bool flag = spreadObject == null || style == null;
            if (!flag)
            {
                style.Background = spreadObject.Background;
                bool flag2 = spreadObject.BackgroundThemeColor != null;
                if (flag2)
                {
                    style.BackgroundThemeColor = spreadObject.BackgroundThemeColor;
                }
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
                bool flag3 = spreadObject.ForegroundThemeColor != null;
                if (flag3)
                {
                    style.ForegroundThemeColor = spreadObject.ForegroundThemeColor;
                }
                style.Formatter = spreadObject.Formatter;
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
                bool flag4 = spreadObject.WrappedObject is Worksheet;
                if (flag4)
                {
                    Worksheet worksheet = spreadObject.WrappedObject as Worksheet;
                    bool flag5 = worksheet.SpanModel.IsEmpty();
                    if (flag5)
                    {
                        style.IsMergedCell = false;
                    }
                    else
                    {
                        CellRange spanCell = worksheet.GetSpanCell(0, 0);
                        bool flag6 = spanCell != null && spanCell.RowCount == worksheet.RowCount && spanCell.ColumnCount == worksheet.ColumnCount;
                        if (flag6)
                        {
                            style.IsMergedCell = true;
                        }
                    }
                }
                else
                {
                    style.IsMergedCell = spreadObject.IsMerged;
                }
            }
        }
    }
}
