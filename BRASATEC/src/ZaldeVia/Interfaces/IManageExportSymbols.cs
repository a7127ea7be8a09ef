/*
 * Exposes a provider's export symbols: friendly item names, all symbol names, and
 * LoadUploadSymbols, which returns upload symbols for a project and usage context, reports
 * progress, and takes a CancellationToken so a long load can be stopped.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Threading;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IManageExportSymbols
    {
        IEnumerable<string> FriendlyItems { get; }
        IEnumerable<string> AllSymbolNames { get; }
        IEnumerable<UploadSymbol> LoadUploadSymbols(ILighthouseProject lighthouseProject, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken);
    }
}
