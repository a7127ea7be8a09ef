// Stand-in for Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager (the progress shown on the
// program's Windows taskbar button). There is no Windows taskbar here: the manager keeps the
// progress state and value it is given, and nothing is drawn.
namespace Microsoft.WindowsAPICodePack.Taskbar
{
    public enum TaskbarProgressBarState
    {
        NoProgress = 0,
        Indeterminate = 1,
        Normal = 2,
        Error = 4,
        Paused = 8,
    }

    public class TaskbarManager
    {
        private static readonly TaskbarManager instance = new TaskbarManager();

        private TaskbarManager()
        {
        }

        public static TaskbarManager Instance => instance;

        internal TaskbarProgressBarState ProgressState { get; private set; }

        internal int ProgressValue { get; private set; }

        internal int ProgressMaximum { get; private set; }

        public void SetProgressValue(int currentValue, int maximumValue)
        {
            ProgressValue = currentValue;
            ProgressMaximum = maximumValue;
        }

        public void SetProgressState(TaskbarProgressBarState state)
        {
            ProgressState = state;
        }
    }
}
