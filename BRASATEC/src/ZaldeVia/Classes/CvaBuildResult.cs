/*
 * Holds a finished build's file path and its report text.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.ZaldeVia.Classes;

[ExcludeFromCodeCoverage]
class CvaBuildResult
{
    public string BuildFile { get; set; }
    public string BuildReport { get; set; }
}
