/*
 * Bridges the COM engines' progress-window interfaces to a .NET progress reporter, a dialog
 * service and a cancellation token. ShowProgress keeps a title that AddMessage attaches to every
 * update it reports. The pump methods let pending Windows Forms messages run while the engine
 * works, and PumpCheckIsCanceled returns the token's state. SetFinalReport keeps the engine's
 * report for the caller to read afterwards.
 */
using System;
using System.Threading;
using Interop.Analysis.Cva.UtilCalc;
using Interop.Design.Cbc;
using Interop.Design.Cva;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public class ComProgressWindowAdapter : CoCvaDesign.IProgressWindow, CoCbcDesign2.IProgressWindow, CoCvaUtilCalc.IProgressWindow
    {
        private readonly IDialogService _dialogService;
        private readonly IProgress<ProgressUpdate> _progress;
        private readonly CancellationToken _cancellationToken;
        private string _task;

        public ComProgressWindowAdapter(
            IDialogService dialogService,
            IProgress<ProgressUpdate> progress,
            CancellationToken cancellationToken)
        {
            _dialogService = dialogService;
            _progress = progress;
            _cancellationToken = cancellationToken;
        }

        public string FinalReport { get; private set; }
        public void SetParentWindow(int p)
        {
            // Do nothing.  Handled by general progress form
        }

        public void ShowProgress(string title)
        {
            // Until this runs, AddMessage reports its updates with a null task.
            _task = title;
        }

        public void AddMessage(string text, double progress)
        {
            _progress?.Report(new ProgressUpdate(progress, text, _task));
        }

        public bool UserQuery(string text)
        {
            // With no dialog service the null result is not Yes, so the question counts as a No.
            return UserInteractionResult.Yes == _dialogService?.Present(text, "Lighthouse Studio", UserInteractionOption.YesNo);
        }

        public bool PumpCheckIsCanceled()
        {
            // Queued messages are handled before the token is read.
            System.Windows.Forms.Application.DoEvents();
            return _cancellationToken.IsCancellationRequested;
        }

        public void PumpUntilClose()
        {
            System.Windows.Forms.Application.DoEvents();
        }

        public void HideProgress()
        {
            // Do nothing.  Handled by general progress form
        }

        public void SetFinalReport(string finalReport)
        {
            FinalReport = finalReport;
        }
    }
}
