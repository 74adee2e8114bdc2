/*
 * Binds the redo command to the undo manager of the current spread view; it is enabled only while
 * that manager can redo.
 */
using System.Windows.Input;

namespace Quabevo.Module.CustomOutPut.Common
{
    internal class RedoCommandBinding : SpreadCommandBindingBase
    {
        /// <summary>
        /// Uses the parameterless base constructor, so _gcSpreadp stays unset and the spread is
        /// read through CurrentSpread at call time.
        /// </summary>
        public RedoCommandBinding()
        {
            Command = DesignerCommands.RedoCommand;
        }

        protected override void CanCommandExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.CurrentSpread != null && this.CurrentSpread.View != null && this.CurrentSpread.View.UndoManager.CanRedo)
                e.CanExecute = true;
            else
                e.CanExecute = false;
        }

        protected override void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            this.CurrentSpread.View.UndoManager.Redo();
        }
    }
}
