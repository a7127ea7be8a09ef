/*
 * Carries a settable cancel flag and an optional error message as a result.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace LighthouseStudio.Core.Classes
{
    [ExcludeFromCodeCoverage]
    [Obsolete("Refactor in v10")]
    public class QueryMessageResult
    {
        public bool Cancel { get; set; }
        public string? Error { get; set; }
    }
}
