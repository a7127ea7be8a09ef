/*
 * Prism commands whose work is an async delegate, in a parameterless and a typed form. When
 * invoked through ICommand, the base command starts the delegate and does not wait for it.
 * ExecuteAsync instead awaits the delegate, keeps IsActive true for the whole run and raises
 * CanExecuteChanged afterwards.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Prism.Commands;

namespace BRASATEC.Desktop.Wpf.Application
{
    [ExcludeFromCodeCoverage]
    public class AsyncDelegateCommand : DelegateCommand
    {
        private readonly Func<Task> _executeAction;

        /// <summary>
        /// The base command gets a wrapper lambda that awaits the delegate, while the raw delegate
        /// is kept so ExecuteAsync can await the returned task itself.
        /// </summary>
        public AsyncDelegateCommand(Func<Task> executeAction) : base(async () => { await executeAction(); })
        {
            this._executeAction = executeAction;
        }

        public AsyncDelegateCommand(Func<Task> executeAction, Func<bool> canExecuteAction) : base(async () => { await executeAction(); }, canExecuteAction)
        {
            this._executeAction = executeAction;
        }

        public async Task ExecuteAsync()
        {
            if (CanExecute())
            {
                try
                {
                    IsActive = true; // ugly as hell, but we need to notify the UI before the command has any chance to end it's job.
                    await _executeAction();
                }
                finally
                {
                    // Runs in finally, so IsActive returns to false even when the delegate throws;
                    // the exception still reaches the caller of ExecuteAsync.
                    IsActive = false;
                }
            }
            // Raised whether or not the command ran, so bound controls query CanExecute again once
            // the work is over.
            RaiseCanExecuteChanged();
        }
    }

    [ExcludeFromCodeCoverage]
    public class AsyncDelegateCommand<T> : DelegateCommand<T>
    {
        private readonly Func<T, Task> _executeAction;

        public AsyncDelegateCommand(Func<T, Task> executeAction) : base(async (T t) => { await executeAction(t); })
        {
            this._executeAction = executeAction;
        }

        public AsyncDelegateCommand(Func<T, Task> executeAction, Func<T, bool> canExecuteAction) : base(async (T t) => { await executeAction(t); }, canExecuteAction)
        {
            this._executeAction = executeAction;
        }

        public async Task ExecuteAsync(T t)
        {
            // Same flow as the parameterless version, with t passed to both the CanExecute check
            // and the delegate.
            if (CanExecute(t))
            {
                try
                {
                    IsActive = true; // ugly as hell, but we need to notify the UI before the command has any chance to end it's job.
                    await _executeAction(t);
                }
                finally
                {
                    IsActive = false;
                }
            }
            RaiseCanExecuteChanged();
        }
    }
}
