/*
 * Splits merged cells in every selected range of the active sheet. Each range is normalized
 * against the sheet's row and column counts. Every cell in it has any span found at that cell
 * removed, and every cell except the range's top-left one is set to an empty string, so only the
 * top-left value survives the split.
 */
using System.Collections.Generic;
using System.Linq;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.UI;

namespace Quabevo.Module.CustomOutPut.Common
{
    internal class CancelMergeCellBinding : SpreadCommandBindingBase
    {
        public CancelMergeCellBinding(GcSpreadSheet gcSpread)
            : base(gcSpread)
        {
            Command = DesignerCommands.CancelMergeCell;
        }
      
        protected override void CanCommandExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        protected override void CommandExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            bool resetAlign = false;

            Worksheet sheet = _gcSpreadp.ActiveSheet;
            int rowCount = sheet.RowCount;
            int columnCount = sheet.ColumnCount;

            // Iterates a snapshot of the selected ranges, taken with ToArray before any span is
            // removed.
            foreach (CellRange cellRange in Selections.ToArray())
            {
                CellRange newCellRange = SpreadUtility.GetCellsCellRange(cellRange, rowCount, columnCount);

                for (int row = newCellRange.Row; row < newCellRange.Row + newCellRange.RowCount; row++)
                {
                    for (int column = newCellRange.Column; column < newCellRange.Column + newCellRange.ColumnCount; column++)
                    {
                        if (resetAlign)
                            sheet.Cells[row, column].ResetHorizontalAlignment();
                        CellRange spanCell = sheet.SpanModel.Find(row, column);
                        if (spanCell != null)
                        {
                            sheet.SpanModel.Remove(row, column);
                        }
                        //清空其它合并单元的值
                        if ((row != newCellRange.Row) || (column != newCellRange.Column))
                        { 
                            // The test uses the normalized range, not the span. For a normalized
                            // range starting at row 3, column 2 that is 2 by 2, cells (3,3), (4,2)
                            // and (4,3) are blanked and (3,2) keeps its value.
                            sheet.SetValue(row, column, "");
                        }
                    }
                }
            }
        }
    }
}
