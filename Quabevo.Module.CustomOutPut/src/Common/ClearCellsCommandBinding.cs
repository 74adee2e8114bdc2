/*
 * Clears the contents of the selected cells on the active sheet. Each selected range is normalized
 * against the sheet size, and every cell in it has both its tag and its value set to null; styles
 * and spans are not touched.
 */
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.UI;
using System.Windows.Input;

namespace Quabevo.Module.CustomOutPut.Common
{
    internal class ClearCellsCommandBinding : SpreadCommandBindingBase
    {
        public ClearCellsCommandBinding(GcSpreadSheet gcSpread)
            : base(gcSpread)
        {
            Command = DesignerCommands.ClearCells;
        }

        protected override void CanCommandExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // Always enabled; an empty selection is handled inside CommandExecuted instead of by
            // the base default rule.
            e.CanExecute = true;
        }

        protected override void CommandExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            if (Selections == null || Selections.Count == 0)
                return;

            Worksheet sheet = _gcSpreadp.ActiveSheet;
            int rowCount = sheet.RowCount;
            int columnCount = sheet.ColumnCount;
            foreach (CellRange cellRange in Selections)
            {
                CellRange newCellRange = SpreadUtility.GetCellsCellRange(cellRange, rowCount, columnCount);
                for (int row = newCellRange.Row; row < newCellRange.Row + newCellRange.RowCount; row++)
                {
                    for (int column = newCellRange.Column; column < newCellRange.Column + newCellRange.ColumnCount; column++)
                    {
                        // The tag is cleared along with the value, so no tag data stays attached
                        // to an emptied cell.
                        sheet.SetTag(row, column, null);
                        sheet.SetValue(row, column, null);
                    }
                }
            }
        }
    }
}
