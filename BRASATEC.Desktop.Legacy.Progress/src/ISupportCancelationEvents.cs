using System;

namespace BRASATEC.Desktop.Legacy.Progress
{
    /// <summary>
    /// Raised when the user cancels the running operation.
    /// </summary>
    public interface ISupportCancelationEvents
    {
        event EventHandler Canceled;
    }
}
