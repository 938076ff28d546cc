/*
 * Wraps an action delegate and an optional predicate as a WPF ICommand, so a view can bind
 * controls to code. Execute checks CanExecute first, and CanExecute returns true when no predicate
 * was given.
 */
namespace COM.Model
{
    using System;
    using System.Windows.Input;

    public class UserCommand : ICommand
    {
        private readonly Func<object, bool> _canExecute;
        private readonly Action<object> _execute;

        /// <summary>
        /// Handlers are forwarded to CommandManager.RequerySuggested only when a predicate exists.
        /// Without one the command is always enabled, so subscribing does nothing.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (this._canExecute != null)
                {
                    CommandManager.RequerySuggested += value;
                }
            }
            remove
            {
                if (this._canExecute != null)
                {
                    CommandManager.RequerySuggested -= value;
                }
            }
        }

        public UserCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public UserCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            this._execute = execute;
            this._canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            if (this._canExecute == null)
            {
                return true;
            }
            return this._canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            // A null action makes the call a no-op. The predicate is checked again here even if
            // the bound control was already disabled.
            if ((this._execute != null) && this.CanExecute(parameter))
            {
                this._execute(parameter);
            }
        }
    }
}
