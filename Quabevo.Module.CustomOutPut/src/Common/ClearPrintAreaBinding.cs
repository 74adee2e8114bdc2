/*
 * Clears the current sheet's print area by setting its row and column bounds to -1, which is the
 * same all-minus-one state that the enable check treats as nothing to clear.
 */
using System.Windows.Input;
using GrapeCity.Windows.SpreadSheet.UI;

namespace Quabevo.Module.CustomOutPut.Common
{
    internal class ClearPrintAreaBinding : SpreadCommandBindingBase
    {
        public ClearPrintAreaBinding()
        {
            this.Command = DesignerCommands.ClearPrintArea;
        }

        protected override void CanCommandExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Disabled when no sheet is current or when all four bounds are already -1.
            if (this.CurrentSheet == null ||
                (this.CurrentSheet.PrintInfo.RowStart == this.CurrentSheet.PrintInfo.RowEnd && this.CurrentSheet.PrintInfo.RowStart == -1 &&
                this.CurrentSheet.PrintInfo.ColumnStart == this.CurrentSheet.PrintInfo.ColumnEnd && this.CurrentSheet.PrintInfo.ColumnStart == -1))
                e.CanExecute = false;
            else
                e.CanExecute = true;
        }

        protected override void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Returns without change when no sheet is current, since PrintInfo would otherwise be
            // read through null.
            if (this.CurrentSheet == null)
                return;
            // After these four assignments, the enable check reports false until a print area is
            // set again.
            this.CurrentSheet.PrintInfo.RowStart = -1;
            this.CurrentSheet.PrintInfo.ColumnStart = -1;
            this.CurrentSheet.PrintInfo.RowEnd = -1;
            this.CurrentSheet.PrintInfo.ColumnEnd = -1;
        }
    }
}
