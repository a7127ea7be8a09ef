using System;

namespace BRASATEC.Analysis.HB
{
    /// <summary>
    /// How an estimation run ended.
    /// </summary>
    public enum EstimationResult
    {
        Success,
        Canceled,
        Failure,
        Exception,
    }

    /// <summary>
    /// Ends an estimation early with the result it should report.
    /// </summary>
    [Serializable]
    public class EstimationException : Exception
    {
        public EstimationResult Result { get; }

        public EstimationException(string message, EstimationResult result)
            : base(message)
        {
            Result = result;
        }
    }
}
