/*
 * Base command that ties enablement refresh to the WPF CommandManager and guards Execute.
 * Subclasses may override CanExecute and must implement OnExecute.
 */
using System;
using System.Windows.Input;
using System.Runtime.CompilerServices;

namespace App.Commands {
    
    
    internal abstract class CommandBase : ICommand {
        
        /// <summary>
        /// Handlers are attached straight to CommandManager.RequerySuggested, so they fire whenever
        /// WPF requeries commands or any instance calls RaiseCanExecuteChanged.
        /// </summary>
        public event EventHandler CanExecuteChanged {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add {
                CommandManager.RequerySuggested += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove {
                CommandManager.RequerySuggested -= value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RaiseCanExecuteChanged() {
            CommandManager.InvalidateRequerySuggested();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual Boolean CanExecute(object parameter) {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Execute(object parameter) {
            // Execute checks CanExecute again, so a disabled command does nothing even when code
            // calls it directly.
            if (!CanExecute(parameter)) {
                return;
            }
            OnExecute(parameter);
        }

        protected abstract void OnExecute(System.Object parameter);
    }
}
