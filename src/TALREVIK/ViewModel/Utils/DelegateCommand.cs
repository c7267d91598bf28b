/*
 * Wraps a view-model method as an ICommand. Execute hands the command parameter to the stored
 * action. CanExecute asks the optional predicate, and a missing predicate means the command can
 * always run.
 */
using System;
using System.Windows.Input;

namespace TALREVIK.ViewModel.Utils
{
    /// <summary>
    /// A command that runs the view model's method with the command parameter.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> oExecute;
        private readonly Func<object, bool> oCanExecute;

        public DelegateCommand(Action<object> oExecute)
            : this(oExecute, null)
        {
        }

        public DelegateCommand(Action<object> oExecute, Func<object, bool> oCanExecute)
        {
            this.oExecute = oExecute;
            this.oCanExecute = oCanExecute;
        }

        /// <summary>
        /// Subscribers join CommandManager.RequerySuggested, so WPF decides when to ask CanExecute
        /// again; the command never raises the event itself.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object oParameter)
        {
            return oCanExecute == null || oCanExecute(oParameter);
        }

        public void Execute(object oParameter)
        {
            oExecute(oParameter);
        }
    }
}
