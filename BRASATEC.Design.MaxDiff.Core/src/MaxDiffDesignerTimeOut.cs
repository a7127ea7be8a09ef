using System;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Design.MaxDiff.Abstractions.Interfaces;

namespace BRASATEC.Design.MaxDiff.Core
{
    /// <summary>
    /// Wrapper around time out functionality
    /// </summary>
    public class MaxDiffDesignerTimeOut : IMaxDiffDesignerTimeOut
    {
        private DateTime? _timeOut;

        /// <summary>
        /// Starts a time-out
        /// </summary>
        /// <param name="timeOut">If set, the point when search will be timed out in seconds</param>
        public void Start(double? timeOut)
        {
            // A null limit clears any deadline from an earlier Start.
            if (timeOut.HasValue)
            {
                // UTC keeps the deadline unaffected by local clock changes. For example, Start(30)
                // at 12:00:00 sets the deadline to 12:00:30.
                _timeOut = DateTime.UtcNow.AddSeconds(timeOut.Value);
            }
            else
            {
                _timeOut = null;
            }
        }

        /// <summary>
        /// Check if the search has timed out
        /// </summary>
        /// <param name="iteration">The current iteration</param>
        /// <param name="timeOutCheck">The <see cref="MaxDiffTimeOutCheck"/> to execute</param>
        /// <returns><c>True</c> if the search has ended; Otherwise <c>False</c></returns>
        public bool HasTimedOut(int? iteration, MaxDiffTimeOutCheck timeOutCheck)
        {
            // Without a deadline the search never times out. Reaching the exact deadline tick does
            // not yet count as timed out.
            return _timeOut.HasValue
                && DateTime.UtcNow > _timeOut.Value;
        }
    }
}
