/*
 * Binds the undo command to the undo manager of the current spread view; it is enabled only while
 * that manager can undo.
 */
using System.Windows.Input;

namespace Quabevo.Module.CustomOutPut.Common
{
    internal class UndoCommandBinding : SpreadCommandBindingBase
    {
        public UndoCommandBinding()
        {
            Command = DesignerCommands.UndoCommand;
        }

        protected override void CanCommandExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.CurrentSpread != null && this.CurrentSpread.View != null && this.CurrentSpread.View.UndoManager.CanUndo)
                e.CanExecute = true;
            else
                e.CanExecute = false;
        }

        protected override void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Undo runs only when the command carries no parameter; a call with any parameter does
            // nothing.
            if (e.Parameter == null)
                this.CurrentSpread.View.UndoManager.Undo();
        }
    }
}
