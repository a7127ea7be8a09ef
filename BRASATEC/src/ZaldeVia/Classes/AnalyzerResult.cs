/*
 * Holds a start time that is fixed at construction and read-only afterwards.
 */
using System;

namespace BRASATEC.ZaldeVia.Classes
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AnalyzerResult
    {
        public AnalyzerResult(DateTime startTime)
        {
            StartTime = startTime;
        }

        public DateTime StartTime { get; }
    }
}
