using System;
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.ZaldeVia.Interfaces
{
  /// <summary>
  /// A progress reporter of the older forms: messages and progress numbers (IReportProgress) and a
  /// progress meter with a cancel request (IProgressMeter).
  /// </summary>
  [Obsolete("Refactor to IProgress<ProgressUpdate>")]
  public interface IReporter : IReportProgress, IProgressMeter
  {
  }
}
