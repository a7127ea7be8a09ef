using System.Collections.Generic;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.Legacy.Progress
{
    /// <summary>
    /// A status that can also show the result of an error check.
    /// </summary>
    public interface IAdvancedStatus : IStatus, ISupportCancelationEvents
    {
        ErrorDisplayStatus ShowErrorInfo { get; }

        void SetShowErrors(ErrorDisplayStatus enumShowErrorInfo, IEnumerable<ErrorQueryResult> colErrors = null);
    }

    /// <summary>
    /// What the error-check part of a status shows.
    /// </summary>
    public enum ErrorDisplayStatus
    {
        Hide,
        Checking,
        Show,
        ShowStoredQuickAndDirty,
    }
}
