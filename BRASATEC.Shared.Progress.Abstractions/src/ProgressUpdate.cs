namespace BRASATEC.Shared.Progress.Abstractions
{
    /// <summary>
    /// One progress report: a fraction from 0 to 1 (NaN when the work has no measurable
    /// progress), a status line and the name of the task it belongs to.
    /// </summary>
    public class ProgressUpdate
    {
        public ProgressUpdate(double value, string? status = null, string? task = null)
        {
            Value = value;
            Status = status;
            Task = task;
        }

        /// <summary>
        /// Reports <paramref name="value"/> as its position between <paramref name="minimum"/>
        /// and <paramref name="maximum"/>.
        /// </summary>
        public ProgressUpdate(double value, double minimum, double maximum, string? status = null, string? task = null)
            : this(maximum > minimum ? (value - minimum) / (maximum - minimum) : double.NaN, status, task)
        {
        }

        public double Value { get; }

        public string? Status { get; }

        public string? Task { get; }
    }
}
