/*
 * Deletes the whole rows covered by the selected ranges after a yes/no warning. Ranges are removed
 * from the highest starting row down, so the indexes of ranges not yet processed still point at
 * the same rows. Afterwards the old selection, adjusted to the smaller sheet, and the old active
 * cell are put back.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Quabevo.Special.Theme.Views;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.UI;

namespace Quabevo.Module.CustomOutPut.Common
{
    internal class DeleteEntireRowCommandBinding : SpreadCommandBindingBase
    {
        /// <summary>
        /// Owner window for the confirmation dialog.
        /// </summary>
        private Window SelfView;
        public DeleteEntireRowCommandBinding(Window self, GcSpreadSheet gcSpread)
            :base(gcSpread)
        {
            SelfView = self;
            Command = DesignerCommands.DeleteEntireRow;
        }

        protected override void CanCommandExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        protected override void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Overlapping ranges would take extra rows. With ranges at rows 4-6 and 5-7, removing
            // 5-7 first and then rows 4-6 of the shorter sheet would also delete the rows that
            // were originally 8 and 9.
            if(ContainsOverlappingSelections())
                return;

            // The warning tells the user that deleted rows can only be restored by adding them
            // again by hand.
            string delMessage = "确定要删除吗？如需恢复，请手动新增。";
            if (MessageDialogView.ShowWarning(SelfView, delMessage, MessageDialogButton.YesNo) == MessageDialogResult.Cancel)
                return;

            int oldActiveRowIndex = _gcSpreadp.ActiveSheet.ActiveRowIndex;
            int oldActiveColumnIndex = _gcSpreadp.ActiveSheet.ActiveColumnIndex;

            // Copied before any row is removed, so the old ranges can be reapplied afterwards.
            IList<CellRange> oldSelections = new List<CellRange>(Selections);

            CellRange[] orderedRowSelections = GetSortedRowSelections();
            //将选择项按行号正向排序，删除行时从下往上逆向删除
            for (int i = orderedRowSelections.Length - 1; i >= 0; i--)
            {
                  _gcSpreadp.ActiveSheet.RemoveRows(orderedRowSelections[i].Row, orderedRowSelections[i].RowCount);
            }

            int rowCount = _gcSpreadp.ActiveSheet.RowCount;
            int columnCount = _gcSpreadp.ActiveSheet.ColumnCount;

            if (SelectionService != null)
            {
                SelectionService.ClearSelections();

                CellRange cellRange;
                foreach (CellRange range in oldSelections)
                {
                    // Each old range is passed through SpreadUtility.ValidCellsCellRange with the
                    // reduced row count before it is reselected.
                    cellRange = SpreadUtility.ValidCellsCellRange(range, rowCount, columnCount);
                    SelectionService.AddSelection(cellRange);
                }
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
