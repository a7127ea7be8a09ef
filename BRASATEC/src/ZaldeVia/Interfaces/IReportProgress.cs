/*
 * Obsolete progress sink extending IProgress<ProgressUpdate> with title, message and integer
 * progress sends, plus a settable Failed flag.
 */
using System;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.ZaldeVia.Interfaces
{
  [Obsolete("Refactor to IProgress<ProgressUpdate>")]
  public interface IReportProgress : IProgress<ProgressUpdate>
  {
    bool Failed { get; set; }
    void SendTitleMessage(string strTitle);

    void SendMessage(string strMsg);
    void SendProgress(int iProgress);
  }
}
