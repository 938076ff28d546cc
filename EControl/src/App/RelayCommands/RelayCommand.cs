/*
 * Wraps a required execute delegate and an optional predicate as a command. CommandBase.Execute
 * checks CanExecute before it calls OnExecute, which passes the parameter to the delegate.
 */
using System;
using App.Commands;
using System.Runtime.CompilerServices;

namespace App.RelayCommands {
    
    
    internal class RelayCommand : CommandBase {
        
        private Action<System.Object> execute;

        private Func<System.Object, System.Boolean> canExecute;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RelayCommand(Action<System.Object> execute, System.Func<System.Object, System.Boolean> canExecute = null) {
            // The execute delegate is required; only the predicate may be left out.
            if (object.ReferenceEquals(execute, null)) {
                throw new System.ArgumentNullException("execute");
            }
            this.execute = execute;
            this.canExecute = canExecute;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Boolean CanExecute(System.Object parameter) {
            // With no predicate, the command is enabled for every parameter.
            if (object.ReferenceEquals(canExecute, null)) {
                return true;
            }
            return canExecute(parameter);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnExecute(System.Object parameter) {
            execute(parameter);
        }
    }
}
