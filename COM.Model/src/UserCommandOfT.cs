/*
 * A generic command that casts the bound parameter to T before calling the stored action.
 */
namespace COM.Model
{
    using System;
    using System.Windows.Input;

    public class UserCommand<T> : ICommand
    {
        private readonly Func<T, bool> _canExecute;
        private readonly Action<T> _execute;

        /// <summary>
        /// Whether handlers reach RequerySuggested depends only on whether a predicate was passed
        /// to the constructor.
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

        public UserCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        public UserCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            this._execute = execute;
            this._canExecute = canExecute;
        }

        public void Execute(object parameter)
        {
            if ((this._execute != null) && this.CanExecute(parameter))
            {
                // The cast throws InvalidCastException when the parameter is not a T. A null
                // parameter with a value-type T throws NullReferenceException.
                this._execute((T) parameter);
            }
        }

        /// <summary>
        /// Returns true for every parameter, so Execute runs whenever an action was supplied.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
