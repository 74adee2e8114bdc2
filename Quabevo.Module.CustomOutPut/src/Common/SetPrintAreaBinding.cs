/*
 * Turns the single current selection into the current sheet's print area by converting the range's
 * start and count into inclusive start and end bounds.
 */
using System.Windows.Input;
using GrapeCity.Windows.SpreadSheet.UI;
using GrapeCity.Windows.SpreadSheet.Data;

namespace Quabevo.Module.CustomOutPut.Common
{
    internal class SetPrintAreaBinding : SpreadCommandBindingBase
    {
        public SetPrintAreaBinding()
        {
            this.Command = DesignerCommands.SetPrintArea;
        }

        protected override void CanCommandExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only when exactly one range exists; Selections[0] would throw for an
            // empty list.
            if (this.Selections == null || this.Selections.Count != 1)
                e.CanExecute = false;
            else
                e.CanExecute = true;
        }

        protected override void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var printArea = Selections[0];
            // A start or count of -1 is read as spanning the whole axis. Row 2 with RowCount 3
            // gives rows 2 to 4, while Row -1 with RowCount -1 gives 0 to the sheet's RowCount -
            // 1.
            this.CurrentSheet.PrintInfo.RowStart = printArea.Row != -1 ? printArea.Row : 0;
            this.CurrentSheet.PrintInfo.RowEnd = printArea.RowCount != -1 ? (printArea.Row + printArea.RowCount - 1) : this.CurrentSheet.RowCount - 1;
            this.CurrentSheet.PrintInfo.ColumnStart = printArea.Column != -1 ? printArea.Column : 0;
            // Columns follow the same rule, so Column 1 with ColumnCount 2 gives columns 1 to 2.
            this.CurrentSheet.PrintInfo.ColumnEnd = printArea.ColumnCount != -1 ? (printArea.Column + printArea.ColumnCount - 1) : this.CurrentSheet.ColumnCount - 1;
        }
    }
}
