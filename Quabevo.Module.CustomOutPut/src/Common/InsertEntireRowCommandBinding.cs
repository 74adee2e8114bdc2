/*
 * Inserts blank rows above each selected range, as many as the range has rows. It then copies
 * formulas, styles and tags, but not values, from the row that was pushed down into the first new
 * row. Ranges are handled from the highest starting row up, so earlier indexes are unaffected.
 * Afterwards the old selection coordinates and active cell are reapplied, and these now point at
 * the inserted rows.
 */
using System.Collections.Generic;
using System.Windows.Input;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.UI;

namespace Quabevo.Module.CustomOutPut.Common
{
    internal class InsertEntireRowCommandBinding : SpreadCommandBindingBase
    {
        public InsertEntireRowCommandBinding(GcSpreadSheet gcSpread)
            :base(gcSpread)
        {
            Command = DesignerCommands.InsertEntireRow;
        }

        protected override void CanCommandExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        protected override void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (ContainsOverlappingSelections())
                return;

            int oldActiveRowIndex = _gcSpreadp.ActiveSheet.ActiveRowIndex;
            int oldActiveColumnIndex = _gcSpreadp.ActiveSheet.ActiveColumnIndex;

            IList<CellRange> oldSelections = new List<CellRange>(Selections);
            CellRange[] orderedRowSelections = GetSortedRowSelections();

            // Example: take ranges at row 2 (1 row) and row 5 (2 rows). Row 5 is handled first:
            // rows 5-6 are inserted and row 7 is copied into row 5. Then row 2 gets one new row
            // copied from row 3, which moves the first inserted rows to 6-7 intact.
            for (int i = orderedRowSelections.Length - 1; i >= 0; i--)
            {
                _gcSpreadp.ActiveSheet.AddRows(orderedRowSelections[i].Row, orderedRowSelections[i].RowCount);
                // After AddRows the original row sits at Row + RowCount; one full row is copied from
                // there back up into the first inserted row.
                _gcSpreadp.ActiveSheet.CopyTo(
                    orderedRowSelections[i].Row + orderedRowSelections[i].RowCount, -1,
                    orderedRowSelections[i].Row, -1, 1, -1,
                    CopyToOption.Formula | CopyToOption.Style | CopyToOption.Tag);
            }

            _gcSpreadp.ActiveSheet.ClearSelections();
            foreach (CellRange range in oldSelections)
            {
                _gcSpreadp.ActiveSheet.AddSelection(range);
            }

            if (_gcSpreadp != null)
            {
                _gcSpreadp.Focus();
            }

            _gcSpreadp.ActiveSheet.SetActiveCell(oldActiveRowIndex, oldActiveColumnIndex);
            _gcSpreadp.InvalidateSheet();
        }
    }
}
