// Stand-in for the outside UI framework's relay commands (HSUCF.WPF.Core): an ICommand that runs
// a delegate.
using System;
using System.Windows.Input;

namespace HSUCF.WPF.Core
{
    public class RelayCommand : ICommand
    {
        private readonly Action execute;

        public RelayCommand(Action execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute();
        }
    }

    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;

        public RelayCommand(Action<T> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute(parameter == null ? default(T) : (T)Convert.ChangeType(parameter, typeof(T)));
        }
    }
}
