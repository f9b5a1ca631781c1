/*
 * ICommand that turns itself off as soon as it executes, so repeated taps are ignored, and stays
 * off until Reset turns it back on. Both changes raise CanExecuteChanged so bound controls
 * refresh.
 */
using System;
using System.Windows.Input;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.ViewModels
{
    public class NextCommand : ICommand
    {
        private readonly Action _executeAction;
        private bool _canExecute = true;
        
        public NextCommand(Action executeAction)
        {
            _executeAction = executeAction;
        }

        #region ICommand

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _canExecute;
        }

        public void Execute(object parameter)
        {
            _canExecute = false;
            CanExecuteChanged?.Invoke(this, new EventArgs());
            // The action is invoked without awaiting it, so with an async lambda Execute returns
            // at the first await while the command remains disabled.
            _executeAction?.Invoke();
        }

        public void Reset()
        {
            _canExecute = true;
            CanExecuteChanged?.Invoke(this, new EventArgs());
        }
        #endregion
    }
}
