/*
 * Contract for per-extension include flags on optional output files, with the extensions listed by
 * FileExtensions.
 */
using System.Collections.Generic;

namespace BRASATEC.Desktop.Application.Abstractions;
public interface IOptionalOutputFiles
{
    IEnumerable<string> FileExtensions { get; }
    bool GetFileOption(string fileExtension);
    void SetFileOption(string fileExtension, bool include);
}
