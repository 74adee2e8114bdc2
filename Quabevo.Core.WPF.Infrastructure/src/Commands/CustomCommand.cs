using System;
using System.Windows.Input;

namespace Quabevo.Core.WPF.Infrastructure.Commands
{
    /// <summary>
    /// Wraps an action and an optional condition so view models can expose them as an ICommand for
    /// binding.
    /// </summary>
    public class CustomCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        /// <summary>
        /// Creates a new command that can always execute.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        public CustomCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        public CustomCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // Fail at construction rather than at the first execution.
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        public void Execute(object  parameter)
        {
            _execute(parameter);
       }

        public bool CanExecute(object parameter)
        {
            // With no condition supplied the command is always enabled.
            return _canExecute == null ? true : _canExecute(parameter);
        }

        /// <summary>
        /// Forwarded to CommandManager.RequerySuggested, so WPF re-queries CanExecute on its own
        /// input and focus changes.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
