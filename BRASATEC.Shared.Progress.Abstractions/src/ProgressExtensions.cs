/*
 * Builds a ProgressUpdate from the given numbers, passes it to the progress sink and returns it,
 * so the caller can keep or inspect what was reported.
 */
using System;

namespace BRASATEC.Shared.Progress.Abstractions
{
    public static class ProgressExtensions
    {
        public static ProgressUpdate Report(this IProgress<ProgressUpdate> progress, double value, string? status = null, string? task = null)
        {
            var update = new ProgressUpdate(value, status, task);
            progress.Report(update);
            return update;
        }

        public static ProgressUpdate Report(this IProgress<ProgressUpdate> progress, double value, double minimum, double total, string? text = null)
        {
            var update = new ProgressUpdate(value, minimum, total, text);
            progress.Report(update);
            return update;
        }

        /// <summary>
        /// Counts from zero, so a value of 30 with a total of 120 reports 0.25; a total of 0 or
        /// less gives NaN.
        /// </summary>
        public static ProgressUpdate Report(this IProgress<ProgressUpdate> progress, double value, double total, string? text)
        {
            return progress.Report(value, 0d, total, text);
        }
    }
}
