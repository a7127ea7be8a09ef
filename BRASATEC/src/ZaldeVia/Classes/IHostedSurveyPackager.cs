/*
 * Builds a hosted survey package from a project asynchronously, with optional progress reporting
 * and a cancellation token that defaults to none.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.ZaldeVia.Classes;

public interface IHostedSurveyPackager
{
    Task<HostedSurveyPackage> CreateAsync(ILighthouseProject project, IProgress<ProgressUpdate> progress = null, CancellationToken cancellationToken = default);
}
