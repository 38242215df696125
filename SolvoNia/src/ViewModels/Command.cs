/*
 * A command that views bind to buttons: executing it runs the action given to the constructor,
 * and it can always execute.
 */
using System;
using System.Windows.Input;

namespace SolvoNia.ViewModels
{
    public class Command : ICommand
    {
        private readonly Action _action;

        public Command(Action action)
        {
            _action = action;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _action();
        }

        // CanExecute never changes, so there is nothing to raise.
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }
    }
}
