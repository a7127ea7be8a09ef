using System;
using System.Windows.Input;

namespace BRASATEC.Desktop.Wpf.Application
{
    /// <summary>
    /// What a command bound to an event receives: the element that raised the event, the event's
    /// arguments and the binding's command parameter.
    /// </summary>
    public class EventToCommandArgs
    {
        public EventToCommandArgs(object sender, EventArgs arguments, object commandParameter)
        {
            Sender = sender;
            Arguments = arguments;
            CommandParameter = commandParameter;
        }

        public object Sender { get; }

        public EventArgs Arguments { get; }

        public object CommandParameter { get; }
    }

    /// <summary>
    /// A command run by an event: its delegate gets the event's <see cref="EventToCommandArgs"/>;
    /// without a can-execute delegate it can always run.
    /// </summary>
    public class EventCommand : ICommand
    {
        private readonly Action<EventToCommandArgs> _execute;
        private readonly Func<EventToCommandArgs, bool> _canExecute;

        public EventCommand(Action<EventToCommandArgs> execute, Func<EventToCommandArgs, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter as EventToCommandArgs);
        }

        public void Execute(object parameter)
        {
            _execute(parameter as EventToCommandArgs);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
