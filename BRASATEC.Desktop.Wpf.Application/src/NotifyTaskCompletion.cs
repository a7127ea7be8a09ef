using System.ComponentModel;
using System.Threading.Tasks;

namespace BRASATEC.Desktop.Wpf.Application
{
    /// <summary>
    /// Exposes the result of a task to bindings: Result is the default value until the task
    /// completes successfully, and PropertyChanged is raised for it then.
    /// </summary>
    public class NotifyTaskCompletion<TResult> : INotifyPropertyChanged
    {
        public NotifyTaskCompletion(Task<TResult> task)
        {
            Task = task;
            if (!task.IsCompleted)
            {
                // WPF bindings marshal a property change raised on another thread to the UI thread.
                task.ContinueWith(t => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Result))));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Task<TResult> Task { get; }

        public TResult Result => Task.Status == TaskStatus.RanToCompletion ? Task.Result : default(TResult);
    }
}
