// Stand-in for the GrapeCity spread sheet's undo history (GrapeCity.Windows.SpreadSheet.UI): undo and redo stacks of actions.
using System;
using System.Collections.Generic;

namespace GrapeCity.Windows.SpreadSheet.UI
{
    /// <summary>An action the user can take back; its text is what the history lists.</summary>
    public interface IUndo
    {
        void Undo();

        void Redo();
    }

    public class UndoRedoEventArgs : EventArgs
    {
        public UndoRedoEventArgs(IUndo action)
        {
            Action = action;
        }

        public IUndo Action { get; private set; }
    }

    public class UndoManager
    {
        private readonly Stack<IUndo> _undo = new Stack<IUndo>();
        private readonly Stack<IUndo> _redo = new Stack<IUndo>();

        public event EventHandler<UndoRedoEventArgs> Changed;

        public bool CanUndo
        {
            get { return _undo.Count > 0; }
        }

        public bool CanRedo
        {
            get { return _redo.Count > 0; }
        }

        /// <summary>Newest first.</summary>
        public IUndo[] GetUndoList()
        {
            return _undo.ToArray();
        }

        public IUndo[] GetRedoList()
        {
            return _redo.ToArray();
        }

        public void Undo()
        {
            if (_undo.Count == 0)
            {
                return;
            }

            var action = _undo.Pop();
            action.Undo();
            _redo.Push(action);
            OnChanged(action);
        }

        public void Redo()
        {
            if (_redo.Count == 0)
            {
                return;
            }

            var action = _redo.Pop();
            action.Redo();
            _undo.Push(action);
            OnChanged(action);
        }

        private void OnChanged(IUndo action)
        {
            var handler = Changed;
            if (handler != null)
            {
                handler(this, new UndoRedoEventArgs(action));
            }
        }
    }
}
