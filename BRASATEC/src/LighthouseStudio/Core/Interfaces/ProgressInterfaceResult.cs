using System;
using System.Threading;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.LighthouseStudio.Core.Interfaces;

/// <summary>
/// What a start of interface progress hands back: where to report progress and the token that
/// tells the running work it was cancelled.
/// </summary>
public class ProgressInterfaceResult
{
    public IProgress<ProgressUpdate> Progress { get; set; }

    public CancellationToken CancellationToken { get; set; }
}
